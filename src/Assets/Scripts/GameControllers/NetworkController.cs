/*
 * Runs the match side of a room. On start it zeroes the local player's upgrade and gem properties,
 * stamps the join time and tells the world UI. Each frame it marks the player as having played
 * once a local player exists. On the master client it ticks once a second, counting the game time
 * down to zero while the match runs, or else counting down until the next match resets every
 * player's synced stats and the room properties. GameEnded pays the local player and passes the
 * amounts to the summary.
 */
using UnityEngine;
using SIS;
using Hashtable = ExitGames.Client.Photon.Hashtable;

// The match side of the network: the player's match properties, the match clock, the next match and the match reward
[RequireComponent(typeof(MatchSummaryController))]
public class NetworkController : Photon.MonoBehaviour
{
    /// <summary>
    /// RequireComponent keeps this component on the same object, and Start caches it.
    /// </summary>
    protected MatchSummaryController matchSummaryController;
    /// <summary>
    /// This starts at 0, so the master client ticks on its first Update.
    /// </summary>
    protected float nextTick;

    protected void Start()
    {
        matchSummaryController = GetComponent<MatchSummaryController>();

        PhotonNetwork.player.SetCustomProperties(new Hashtable
        {
            { List.nw_player_key_health_level, 0 },
            { List.nw_player_key_damage_level, 0 },
            { List.nw_player_key_points_level, 0 },
            { List.nw_player_key_gemsused, 0 },
            { List.nw_player_key_player_timestamp, (int)Time.time }
        });

        WorldUIController.current.PlayerJoinedGame();
    }

    protected void Update()
    {
        // The player takes part in the match once spawned
        if (Values.PlayerLocal != null && !PhotonNetwork.player.CustomProperties.ContainsKey(List.nw_player_key_played_previous))
        {
            // The key check lets this be set only once per player.
            PhotonNetwork.player.SetCustomProperties(new Hashtable { { List.nw_player_key_played_previous, true } });
        }

        // The master client runs the clocks, once a second
        if (!PhotonNetwork.isMasterClient || Time.time < nextTick)
            return;

        nextTick = Time.time + 1f;
        Hashtable room = PhotonNetwork.room.CustomProperties;

        if ((int)room[List.nw_room_key_game_status] == List.game_status_running)
        {
            // For example, 120 becomes 119. At 0 it stays 0, and the status itself is not changed
            // here.
            int gameTime = Mathf.Max((int)room[List.nw_room_key_game_time] - 1, 0);
            PhotonNetwork.room.SetCustomProperties(new Hashtable { { List.nw_room_key_game_time, gameTime } });
        }
        else
        {
            // For example, a countdown of 3 is written as 2. At 1 it reaches 0, which is never
            // written: StartNextMatch runs instead.
            int countdown = (int)room[List.nw_room_key_countdown] - 1;

            if (countdown > 0)
            {
                PhotonNetwork.room.SetCustomProperties(new Hashtable { { List.nw_room_key_countdown, countdown } });
            }
            else
            {
                StartNextMatch();
            }
        }
    }

    protected void StartNextMatch()
    {
        // Every player's match stats start again from zero
        foreach (PhotonPlayer player in PhotonNetwork.playerList)
        {
            // The stats are cleared by index from killsIndex to streakMaxIndex, both included.
            for (int i = Syncer.killsIndex; i <= Syncer.streakMaxIndex; i++)
            {
                Syncer.Sync(player, (byte)i, 0);
            }
        }

        PhotonNetwork.room.SetCustomProperties(new Hashtable
        {
            { List.nw_room_key_game_status, List.game_status_running },
            { List.nw_room_key_game_time, List.nw_room_default_gametime },
            { List.nw_room_key_countdown, List.gameEndedWaitTime },
            { List.nw_room_key_winningteam, 0 }
        });
    }

    protected void OnPhotonCustomRoomPropertiesChanged(Hashtable _table)
    {
        // Values.Countdown changes only when the countdown is among the changed keys.
        if (ObjectContains.HashtableContains(_table, List.nw_room_key_countdown))
        {
            Values.Countdown = (int)_table[List.nw_room_key_countdown];
        }
    }

    // The match reward: coins for the match, and coins and gems more for the winners
    public void GameEnded()
    {
        int coins = LoadoutList.coins_for_match;
        int gems = 0;

        object winningTeam;
        object team;

        // The win bonus needs both the room's winning team and this player's team, and the two
        // must be equal. Otherwise the player gets coins_for_match and 0 gems.
        if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_winningteam, out winningTeam) &&
            PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_team, out team) && (int)winningTeam == (int)team)
        {
            coins += LoadoutList.coins_for_win;
            gems = LoadoutList.gems_for_win;
        }

        DBManager.IncreaseFunds(LoadoutList.currency_coins_name, coins);
        if (gems > 0)
        {
            DBManager.IncreaseFunds(LoadoutList.currency_gems_name, gems);
        }

        // The summary gets both amounts, even when the gems are 0.
        matchSummaryController.SetCoinRewardForMatch(coins);
        matchSummaryController.SetGemRewardForMatch(gems);
    }
}
