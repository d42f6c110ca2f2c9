/*
 * Builds the end-of-match summary for the local player and passes it to the UIMatchSummary found
 * under this object. When a room property update carries the waiting game status, CalculateStats
 * reads the local player's synced values. It decides win or loss from the room's winning team and
 * computes the player's share of team kills, score, damage and deaths. SetCurrentAndNewXp,
 * SetGemRewardForMatch and SetCoinRewardForMatch are public entry points that only forward values
 * to the same UI, so Start must have run before any of them is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchSummaryController : Photon.MonoBehaviour
{
    protected UIMatchSummary uiMatchSummary;

    // squad stats
    private bool winner;
    private int kills;
    private int killstreak;
    private int score;
    private int damage;
    private int deaths;

    // Use this for initialization
    protected void Start()
    {
        uiMatchSummary = GetComponentInChildren<UIMatchSummary>();
    }

    // whenever room properties change, including gameStatus
    protected void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable _table)
    {
        if (ObjectContains.HashtableContains(_table, List.nw_room_key_game_status))
        {
            // Only the switch to waiting, which marks a finished match, triggers the summary;
            // other status values are ignored.
            if ((int)_table[List.nw_room_key_game_status] == List.game_status_waiting)
            {
                CalculateStats();
            }
        }
    }

    /// <summary>
    /// Each value is read by index from the PlayerValues array that PlayerSync holds for a player,
    /// using the same Syncer indices for the local player and for teammates. Nothing is sent to the
    /// UI when the local player has no team property.
    /// </summary>
    protected void CalculateStats()
    {
        // calculate my stats
        PlayerValues values = PlayerSync.current.GetPlayerValues(PhotonNetwork.player);

        kills = values.values[Syncer.killsIndex];
        killstreak = values.values[Syncer.streakMaxIndex];
        score = values.values[Syncer.scoreIndex];
        damage = values.values[Syncer.damageIndex];
        deaths = values.values[Syncer.deathsIndex];

        // calculate percentages for my team
        object myTeamObj;

        if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_team, out myTeamObj))
        {
            object winningTeamObj;

            if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_winningteam, out winningTeamObj))
            {
                if ((int)myTeamObj == (int)winningTeamObj)
                {
                    winner = true;
                }
                else
                {
                    winner = false;
                }
            }

            // update my own stats
            uiMatchSummary.UpdatePlayerStats(winner, kills, killstreak, score, damage, deaths);

            // The team list includes the local player, so each percentage is the player's share of
            // a total that contains their own values.
            List<PhotonPlayer> myTeamPlayers = new List<PhotonPlayer>();

            foreach (PhotonPlayer player in PhotonNetwork.playerList)
            {
                object teamObj;

                if (player.CustomProperties.TryGetValue(List.nw_player_key_team, out teamObj))
                {
                    // is the player on my team?
                    if ((int)myTeamObj == (int)teamObj)
                    {
                        myTeamPlayers.Add(player);
                    }
                }
            }

            int totalTeamKills = 0;
            int totalTeamScore = 0;
            int totalTeamDamage = 0;
            int totalTeamDeaths = 0;

            for (int i = 0; i < myTeamPlayers.Count; i++)
            {
                PlayerValues teamPlayerValues = PlayerSync.current.GetPlayerValues(myTeamPlayers[i]);

                totalTeamKills += teamPlayerValues.values[Syncer.killsIndex];
                totalTeamScore += teamPlayerValues.values[Syncer.scoreIndex];
                totalTeamDamage += teamPlayerValues.values[Syncer.damageIndex];
                totalTeamDeaths += teamPlayerValues.values[Syncer.deathsIndex];
            }

            // Example: 3 kills out of 12 team kills gives 0.25; the UI receives fractions, not
            // values scaled to 100.
            float kpercent = (float)kills / (float)totalTeamKills;
            float spercent = (float)score / (float)totalTeamScore;
            float dpercent = (float)damage / (float)totalTeamDamage;
            float deathspercent = (float)deaths / (float)totalTeamDeaths;

            uiMatchSummary.UpdateTeamPercentages(kpercent, spercent, dpercent, deathspercent);
        }
    }

    public void SetCurrentAndNewXp(int _oldXp, int _newXp)
    {
        // Negative when XP went down; it is passed on as is.
        int tempXpAdd = _newXp - _oldXp;

        int tempFromLevel = 0;
        int tempFromCurrentLevelXp = 0;
        int tempFromToNext = 0;


        // Scans from the highest level down, so the first threshold the XP reaches is the current
        // level. Example with thresholds 0, 100, 300: old XP 150 stops at index 1, giving 50 XP
        // into the level and 150 to the next. If XP is below every threshold, the level and both
        // amounts stay 0.
        for (int i = LoadoutList.level_xp_required.Length - 1; i >= 0; i--)
        {
            if (_oldXp >= LoadoutList.level_xp_required[i])
            {
                tempFromLevel = i;

                if (tempFromLevel < LoadoutList.level_xp_required.Length - 1)
                {
                    tempFromCurrentLevelXp = _oldXp - LoadoutList.level_xp_required[i];
                }
                else
                {
                    // At the top level there is no next threshold, so the bar shows the last
                    // level's full span as filled; this needs at least two thresholds in the
                    // table.
                    tempFromCurrentLevelXp = LoadoutList.level_xp_required[LoadoutList.level_xp_required.Length - 1] - LoadoutList.level_xp_required[LoadoutList.level_xp_required.Length - 2];
                }

                if (tempFromLevel < LoadoutList.level_xp_required.Length - 1)
                {
                    tempFromToNext = LoadoutList.level_xp_required[i + 1] - _oldXp;
                }
                else
                {
                    tempFromToNext = 0;
                }

                break;
            }
        }

        int tempToLevel = 0;
        int tempToCurrentLevelXp = 0;
        int tempToToNext = 0;

        // Same search for the new XP; the two results let the UI show progress from the old level
        // to the new one, across level boundaries.
        for (int i = LoadoutList.level_xp_required.Length - 1; i >= 0; i--)
        {
            if (_newXp >= LoadoutList.level_xp_required[i])
            {
                tempToLevel = i;

                if (tempToLevel < LoadoutList.level_xp_required.Length - 1)
                {
                    tempToCurrentLevelXp = _newXp - LoadoutList.level_xp_required[i];
                }
                else
                {
                    tempToCurrentLevelXp = LoadoutList.level_xp_required[LoadoutList.level_xp_required.Length - 1] - LoadoutList.level_xp_required[LoadoutList.level_xp_required.Length - 2];
                }

                if (tempToLevel < LoadoutList.level_xp_required.Length - 1)
                {
                    tempToToNext = LoadoutList.level_xp_required[i + 1] - _newXp;
                }
                else
                {
                    tempToToNext = 0;
                }

                break;
            }
        }

        uiMatchSummary.ShowXpProgress(tempXpAdd, tempFromLevel, tempFromCurrentLevelXp, tempFromToNext, tempToLevel, tempToCurrentLevelXp, tempToToNext);
    }

    public void SetGemRewardForMatch(int _gems)
    {
        uiMatchSummary.UpdateGemRewardForMatch(_gems);
    }

    public void SetCoinRewardForMatch(int _coins)
    {
        uiMatchSummary.UpdateCoinRewardForMatch(_coins);
    }
}
