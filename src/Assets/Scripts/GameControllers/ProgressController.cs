/*
 * Tracks XP earned during a match and applies it when the match ends. Update adds 4 XP each second
 * while a local player exists, and the counter is reset when the room status becomes running. When
 * the status becomes waiting, the points upgrade bonus is added, the total is clamped and saved to
 * Prefs and the cloud, and the summary is given old and new XP. A coroutine then pays coins for
 * each level gained.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SIS;
using CodeStage.AntiCheat.ObscuredTypes;

[RequireComponent(typeof(MatchSummaryController))]
public class ProgressController : Photon.MonoBehaviour
{
    protected MatchSummaryController matchSummaryController;
    protected ObscuredFloat timestamp;
    protected ObscuredInt xpGainedThisMatch;

    protected void Start()
    {
        matchSummaryController = GetComponent<MatchSummaryController>();
    }

    protected void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable _table)
    {
        if (ObjectContains.HashtableContains(_table, List.nw_room_key_game_status))
        {
            object status;

            // The status is read from the room's stored properties, not from the changed table.
            if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_game_status, out status))
            {
                if ((int)status == List.game_status_running)
                {
                    xpGainedThisMatch = 0;
                }
                else if ((int)status == List.game_status_waiting)
                {
                    object pointsUpgrade;

                    if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_points_level, out pointsUpgrade))
                    {
                        // The bonus is percent times level. Example: 200 XP, a 10 percent upgrade
                        // amount and level 3 give 200 * 0.3 = 60, so 260 XP; the fraction is
                        // truncated by the int cast.
                        ObscuredFloat tempXp = xpGainedThisMatch * (LoadoutList.upgrade_points_amount_percent * 0.01f * (int)pointsUpgrade);
                        xpGainedThisMatch += (int)tempXp;
                    }

                    // display current and new xp
                    ObscuredInt tempCurrentXp = Prefs.GetInt(LoadoutList.xp_key);
                    ObscuredInt tempNewXp = tempCurrentXp + xpGainedThisMatch;
                    // Caps XP at the last threshold, the most a player can hold.
                    tempNewXp = Mathf.Clamp(tempNewXp, 0, LoadoutList.level_xp_required[LoadoutList.level_xp_required.Length - 1]);

                    StartCoroutine(CalculateLevels(tempCurrentXp, tempNewXp));

                    matchSummaryController.SetCurrentAndNewXp(tempCurrentXp, tempNewXp);

                    if (tempNewXp >= LoadoutList.level_xp_required[LoadoutList.level_xp_required.Length - 1])
                    {
                        tempNewXp = LoadoutList.level_xp_required[LoadoutList.level_xp_required.Length - 1];
                    }

                    Prefs.SetInt(LoadoutList.xp_key, tempNewXp);
                    CloudSaver.current.SaveGame();
                }
            }
        }
    }

    /// <summary>
    /// Waits 5.5 seconds before awarding, then finds both levels with the same top-down search as
    /// the summary and adds coins_for_level_up coins plus a queued message per level gained.
    /// Example: going from level 2 to level 4 gives two rewards, numbered 1 of 2 and 2 of 2.
    /// </summary>
    protected IEnumerator CalculateLevels(int _currentXp, int _newXp)
    {
        yield return new WaitForSeconds(5.5f);

        int currentLevel = 0;

        for (int i = LoadoutList.level_xp_required.Length - 1; i >= 0; i--)
        {
            if (_currentXp >= LoadoutList.level_xp_required[i])
            {
                currentLevel = i;
                break;
            }
        }

        int newLevel = 0;

        for (int i = LoadoutList.level_xp_required.Length - 1; i >= 0; i--)
        {
            if (_newXp >= LoadoutList.level_xp_required[i])
            {
                newLevel = i;
                break;
            }
        }

        for (int i = 0; i < (newLevel - currentLevel); i++)
        {
            DBManager.IncreaseFunds(LoadoutList.currency_coins_name, LoadoutList.coins_for_level_up);
            GameMessage.current.AddMsgToQueue("Level up! (" + (i + 1) + " of " + (newLevel - currentLevel) + ") \nReward: " +
                LoadoutList.coins_for_level_up + " coins!", GameMessage.current.longShowTime);
        }

        yield return null;
    }

    protected void Update()
    {
        if (Values.PlayerLocal != null)
        {
            // timestamp starts at 0, so the first frame with a local player adds XP at once; after
            // that there is one increment per second of game time.
            if (Time.time > timestamp)
            {
                timestamp = Time.time + 1f;
                xpGainedThisMatch += 4;
            }
        }
    }
}
