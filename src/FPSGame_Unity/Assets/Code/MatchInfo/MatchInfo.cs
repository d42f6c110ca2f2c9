using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script that handles the top-center match info, such as game mode, time left and player scores 
/// </summary>
public class MatchInfo : Photon.MonoBehaviour
{
    /// <summary>Text that displays the game mode</summary>
    public Text text_gamemode;
    /// <summary>Time left in the match</summary>
    public Text text_timeleft;

    /// <summary>Image of the friendly score bar</summary>
    [Space(10)]
    public Image image_friendly_score;
    /// <summary>Image of the enemy score bar</summary>
    public Image image_enemy_score;

    protected void Start()
    {
        // The label stays hidden unless the room has a game mode property.
        text_gamemode.enabled = false;

        ShowGameMode();
    }

    /// <summary>
    /// Get the gamemode from the server, and display it
    /// </summary>
    protected void ShowGameMode()
    {
        object gm;
        // The mode is read only once, at start. The property handler below only reacts to time and
        // status changes.
        if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_gamemode, out gm))
        {
            text_gamemode.enabled = true;
            // A mode value matching neither index keeps the label enabled with its previous text.
            if ((int)gm == List.freeforall_index)
            {
                text_gamemode.text = List.gamemode_1_name;
            }
            else if ((int)gm == List.teamdeathmatch_index)
            {
                text_gamemode.text = List.gamemode_2_name;
            }
        }
    }

    /// <summary>
    /// Proces room/game properties
    /// All we need is the game time left property
    /// </summary>
    protected void OnPhotonCustomRoomPropertiesChanged(Hashtable _gamePropsThatChanged)
    {
        // getting a game time update?
        if (ObjectContains.HashtableContains(_gamePropsThatChanged, List.nw_room_key_game_time))
        {
            // get the time left
            int timeleft = (int)_gamePropsThatChanged[List.nw_room_key_game_time];
            // Example: 125 seconds left gives 2 minutes and 5 seconds, shown as "2:05". Minutes
            // are never padded.
            int sec = timeleft % 60;

            // add "0" in front of single digit numbers
            string secs;
            if (sec > 9)
                secs = sec.ToString();
            else
                secs = "0" + sec;

            int min = timeleft / 60;

            text_timeleft.text = min + ":" + secs;
        }

        // check if the game has started, so we can display the clock
        if (ObjectContains.HashtableContains(_gamePropsThatChanged, List.nw_room_key_game_status))
        {
            int status = (int)_gamePropsThatChanged[List.nw_room_key_game_status];

            // The clock shows only while the status equals running. Time updates still change its
            // text while it is hidden.
            if (status == List.game_status_running)
            {
                text_timeleft.enabled = true;
            }
            else
            {
                text_timeleft.enabled = false;
            }
        }
    }

    /// <summary>
    /// Update the scores
    /// </summary>
    public void UpdateScores(int _ourTeamScore, int _enemyTeamScore, int _killLimit)
    {
        // Bars scale horizontally by score over kill limit, e.g. 15 of 30 kills gives half width.
        image_friendly_score.rectTransform.localScale = new Vector2((float)_ourTeamScore / (float)_killLimit, 1f);
        image_enemy_score.rectTransform.localScale = new Vector2((float)_enemyTeamScore / (float)_killLimit, 1f);
    }
}
