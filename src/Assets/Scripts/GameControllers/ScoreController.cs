/*
 * Keeps the team scores for the HUD and drives the end of a match. CalculateScore sums each
 * player's synced kills by team and stores the local team's score and the best other team's score,
 * clamped to the room's score limit. It then writes the leading team to the room properties and
 * asks CheckForWin whether the match should end. It reruns at Start, when a kill count syncs, and
 * when a player leaves. The master client switches the room status to waiting when a team reaches
 * the limit or the game time hits 0, and each client with the played-previous property ends its
 * game when that status arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[RequireComponent(typeof(TimeController))]
[RequireComponent(typeof(ProgressController))]
public class ScoreController : MonoBehaviour
{
    protected MatchInfo matchInfoUI;
    protected TimeController timeController;
    protected NetworkController networkController;
    protected SpawnController spawnController;
    protected UIScreensController screensController;
    protected ProgressController progressController;

    [HideInInspector]
    public ObscuredInt score_friendly;
    [HideInInspector]
    public ObscuredInt score_enemytop;
    /// <summary>
    /// score_limit keeps its previous value when the room has no score limit property.
    /// </summary>
    [HideInInspector]
    public ObscuredInt score_limit;

    protected void Start()
    {
        matchInfoUI = GetComponentInChildren<MatchInfo>();
        timeController = GetComponent<TimeController>();
        networkController = GetComponent<NetworkController>();
        spawnController = GetComponent<SpawnController>();
        screensController = GetComponentInChildren<UIScreensController>();
        progressController = GetComponent<ProgressController>();

        CalculateScore();
    }

    void OnEnable()
    {
        PlayerSync.onPlayerSyncedValue += OnPlayerSyncedValue;
    }

    void OnDisable()
    {
        PlayerSync.onPlayerSyncedValue -= OnPlayerSyncedValue;
    }

    void OnPhotonPlayerDisconnected()
    {
        CalculateScore();

        if (matchInfoUI != null)
        {
            matchInfoUI.UpdateScores(score_friendly, score_enemytop, score_limit);
        }
    }

    protected void CalculateScore()
    {
        // loop through each player and tally kills per team
        // - get scorelimit
        object limit;

        if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_scorelimit, out limit))
        {
            score_limit = (int)limit;
        }

        // Team numbers index this array directly; players whose team is missing, not an int, or
        // outside 0 to 98 are left out.
        int[] killsPerTeam = new int[99];

        foreach (PhotonPlayer player in PhotonNetwork.playerList)
        {
            object obj;


            if (player.CustomProperties.TryGetValue(List.nw_player_key_team, out obj) && obj is int)
            {
                int team = (int)obj;

                if (team < 0 || team >= killsPerTeam.Length)
                {
                    continue;
                }

                int tempKills = PlayerSync.current.GetPlayerValue(player, Syncer.killsIndex);

                killsPerTeam[team] += tempKills;
            }
        }

        // get my teams scores
        object teamObj;

        // Without a local team the method stops here, so the enemy score, the winning team and the
        // win check are not updated.
        if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_team, out teamObj))
        {
            score_friendly = killsPerTeam[(int)teamObj];
            score_friendly = Mathf.Clamp(score_friendly, 0, score_limit);
        }
        else
        {
            return;
        }

        // get enemies top score
        ObscuredInt tempTopScore = 0;

        // Team 0 takes part here too; the local team is skipped so its own score is never shown as
        // the enemy's.
        for (int i = 0; i < killsPerTeam.Length; i++)
        {
            // dont duplicate same score
            if (killsPerTeam[i] > tempTopScore && i != (int)teamObj)
            {
                tempTopScore = killsPerTeam[i];
            }
        }

        score_enemytop = tempTopScore;
        score_enemytop = Mathf.Clamp(score_enemytop, 0, score_limit);

        // has someone reached the goal? What team is it and is it a clear winner?
        ObscuredInt tempWinningScore = 0;
        ObscuredInt tempWinningTeam = 0;

        // A later team that only equals the best so far sets the winner to 0. Example: kills 0, 5,
        // 5 gives team 1 at index 1, then 0 at index 2; kills 0, 5, 7 ends on team 2. Index 0
        // starts equal to the initial 0, so team 0 is the result until some team scores.
        for (int i = 0; i < killsPerTeam.Length; i++)
        {
            if (killsPerTeam[i] > tempWinningScore)
            {
                tempWinningScore = killsPerTeam[i];
                tempWinningTeam = i;
            }
            else if (killsPerTeam[i] == tempWinningScore)
            {
                // a draw: no team (0) wins
                tempWinningTeam = 0;
            }
        }

        ExitGames.Client.Photon.Hashtable winningTeamData = new ExitGames.Client.Photon.Hashtable
            {
            { List.nw_room_key_winningteam, (int)tempWinningTeam }
            };

        // Every client that runs this writes the winning team to the room.
        PhotonNetwork.room.SetCustomProperties(winningTeamData);

        // check if someone reached the score limit (and tempwinningScore is the same as limit)
        CheckForWin(killsPerTeam);
    }

    /// <summary>
    /// Acts only while the game is running, and only the master client writes the waiting status;
    /// the loop stops at the first team at or above the limit.
    /// </summary>
    protected void CheckForWin(int[] _killsPerTeam)
    {
        object obj;

        if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_game_status, out obj))
        {
            if ((int)obj == List.game_status_running)
            {
                for (int i = 0; i < _killsPerTeam.Length; i++)
                {
                    if (_killsPerTeam[i] >= score_limit)
                    {
                        if (PhotonNetwork.isMasterClient)
                        {
                            ExitGames.Client.Photon.Hashtable game_status_waiting = new ExitGames.Client.Photon.Hashtable
                        {
                            { List.nw_room_key_game_status, List.game_status_waiting }
                        };

                            PhotonNetwork.room.SetCustomProperties(game_status_waiting);
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only kill updates change the score; other synced values are ignored.
    /// </summary>
    protected void OnPlayerSyncedValue(PhotonPlayer _player, byte _index, int _value)
    {
        if (_index == Syncer.killsIndex)
        {
            CalculateScore();

            if (matchInfoUI != null)
            {
                matchInfoUI.UpdateScores(score_friendly, score_enemytop, score_limit);
            }
        }
    }

    protected void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable _table)
    {
        if (ObjectContains.HashtableContains(_table, List.nw_room_key_game_time))
        {
            // time left is zero?
            ObscuredInt tempTimeLeft = (int)_table[List.nw_room_key_game_time];

            // When the timer reaches 0 during a running game, the master client ends it the same
            // way a reached score limit does.
            if (tempTimeLeft == 0)
            {
                // is game running? - set to ended
                object obj;

                if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_game_status, out obj))
                {
                    if ((int)obj == List.game_status_running && PhotonNetwork.isMasterClient)
                    {
                        ExitGames.Client.Photon.Hashtable game_status_waiting = new ExitGames.Client.Photon.Hashtable
                    {
                        { List.nw_room_key_game_status, List.game_status_waiting }
                    };

                        PhotonNetwork.room.SetCustomProperties(game_status_waiting);
                    }
                }
            }
        }

        if (ObjectContains.HashtableContains(_table, List.nw_room_key_game_status))
        {
            // do this only if i already have played the game previously
            if (!PhotonNetwork.player.CustomProperties.ContainsKey(List.nw_player_key_played_previous))
            {
                return;
            }
            ObscuredInt tempStatus = (int)_table[List.nw_room_key_game_status];

            if (tempStatus == List.game_status_waiting)
            {
                EndGame();
            }
        }
    }

    /// <summary>
    /// Shuts down time, networking and spawning and shows the summary screen, then tells the world
    /// UI whether the local team matches the room's winning team. A draw, stored as team 0, counts
    /// as a loss unless the player's team is 0.
    /// </summary>
    protected void EndGame()
    {
        // disable things, destroy things
        timeController.GameEnded();
        screensController.ShowMatchSummaryScreen();
        networkController.GameEnded();
        spawnController.GameEnded();

        // show win/lose messages
        object obj1;
        object obj2;

        if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_winningteam, out obj1))
        {
            if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_team, out obj2))
            {
                ObscuredBool winner;

                if ((int)obj1 == (int)obj2)
                {
                    winner = true;

                }
                else
                {
                    winner = false;
                }

                WorldUIController.current.GameEnded(winner);
            }
        }
    }
}
