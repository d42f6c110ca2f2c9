using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UIWaiting))]
[RequireComponent(typeof(UIDeathInfo))]
public class WorldUIController : Photon.MonoBehaviour
{
    /// <summary>
    /// Static reference to WorldUIController.
    /// </summary>
    public static WorldUIController current;

    /// <summary>
    /// Reference to UIWaiting attached WorldspaceUIController.
    /// </summary>
    protected UIWaiting ui_waiting;

    /// <summary>
    /// Reference to UIDeathInfo attached WorldSpaceUIController.
    /// </summary>
    protected UIDeathInfo ui_deathinfo;

    /// <summary>
    /// Reference to the UI Text UIElement parented under WorldSpace Summary HUD.
    /// </summary>
    public Text summaryCountdownTitle;

    // <summary>
    /// Reference to the UI Text UIElement parented under WorldSpace Waiting HUD.
    /// </summary>
    public Text waitingCountdownTitle;

    /// <summary>
    /// Reference to the UI Text UIElement parented under WorldSpace Summary HUD.
    /// </summary>
    public Text summaryCountdown;

    // <summary>
    /// Reference to the UI Text UIElement parented under WorldSpace Waiting HUD.
    /// </summary>
    public Text waitingCountdown;

    /// <summary>
    /// Current target scale of the countdown text.
    /// </summary>
    protected Vector2 countdownTargetScale;

    /// <summary>
    /// Time it takes for the countdown scale to decrease.
    /// </summary>
    public float countdownScaleSpeed;
    
    /// <summary>
    /// Large visible scale for the coutnodwn text.
    /// </summary>
    public Vector2 countdownLargeScale;

    /// <summary>
    /// Subscribe to player killed event.
    /// </summary>
    protected void OnEnable()
    {
        // Player Killed
        Events.onPlayerKilled += PlayerKilled;
    }	
    
    /// <summary>
    /// Unsubscribe to player killed event.
    /// </summary>
    protected void OnDisable()
    {
        // Player Killed.
        Events.onPlayerKilled -= PlayerKilled;
    }

    /// <summary>
    /// Photon callback. It reads the room's full current properties rather than _table, so any
    /// property change refreshes the countdown display.
    /// </summary>
    protected void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable _table)
    {
        if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_game_status, out object _gameStatus))
        {
            // A running match hides all countdowns and shows the started title.
            if ((int)_gameStatus == List.game_status_running)
            {
                summaryCountdownTitle.text = List.text_match_started;

                summaryCountdown.enabled = false;
                waitingCountdownTitle.enabled = false;
                waitingCountdown.enabled = false;
            }
            else if(PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_countdown, out object _countdownPropertyObject))
            {
                summaryCountdownTitle.text = List.text_match_next;

                summaryCountdown.enabled = true;
                waitingCountdownTitle.enabled = true;
                waitingCountdown.enabled = true;

                summaryCountdown.text = _countdownPropertyObject.ToString();
                waitingCountdown.text = _countdownPropertyObject.ToString();
                
                // Below 10, every property update pops the text to countdownLargeScale. Update
                // then eases it back to 1, so it pulses once per update.
                if((int)_countdownPropertyObject < 10)
                {
                    summaryCountdown.rectTransform.localScale = countdownLargeScale;
                    waitingCountdown.rectTransform.localScale = countdownLargeScale;
                }
            }
        }
    }

    /// <summary>
    /// Initialize static reference to WorldUIController.
    /// </summary>
    protected void Awake()
    {
        // Set in Awake so other components can use it from their Start.
        current = this;

        ui_waiting = GetComponent<UIWaiting>();
        ui_deathinfo = GetComponent<UIDeathInfo>();
    }

    /// <summary>
    /// Set starting variables.
    /// </summary>
    protected void Start ()
    {
        countdownTargetScale = new Vector2(1, 1);

        // The scene opens in the overwatch state: killed UI hidden, waiting UI shown.
        TravelToOverwatch();
	}

    /// <summary>
    /// Update the countdown info scales.
    /// </summary>
    protected void Update()
    {
        summaryCountdown.rectTransform.localScale = Vector2.Lerp(summaryCountdown.rectTransform.localScale, countdownTargetScale, Time.deltaTime * countdownScaleSpeed);
        waitingCountdown.rectTransform.localScale = Vector2.Lerp(waitingCountdown.rectTransform.localScale, countdownTargetScale, Time.deltaTime * countdownScaleSpeed);
    }

   /// <summary>
   /// Update the information in Death UI parented under worldspace UI, If the victim was the player.
   /// </summary>
   /// <param name="_killer">Reference to the PhotonPlayer that killed.</param>
   /// <param name="_victim">Reference to the PhotonPlayer that was killed. If this is a different player than the local player, the method will return.</param>
    protected void PlayerKilled(PhotonPlayer _killer, PhotonPlayer _victim)
    {
        // The event fires for every kill; only the local victim updates the death info.
        if (_victim != PhotonNetwork.player) { return; }

        ui_deathinfo.UpdateKillerInfo(_killer);
    }

    /// <summary>
    /// Display the waiting UI.
    /// </summary>
    public void PlayerJoinedGame()
    {
        ui_waiting.ShowWaitingUI();
    }

    /// <summary>
    /// Hide the waiting UI.
    /// </summary>
    public void TravelToSpawn()
    {
        ui_waiting.HideWaitingUI();
    }

    /// <summary>
    /// Display the killed UI parented under WorldSpace UI.
    /// </summary>
    public void PlayerKilled()
    {
        // Show the killed UI
        ui_deathinfo.ShowKilledUI();
    }

    /// <summary>
    /// Killed UI and Waiting UI parented under WorldSpaceUI.
    /// </summary>
    public void TravelToOverwatch()
    {
        // Hide the killed UI
        ui_deathinfo.HideKilledUI();
        // Show the waiting UI
        ui_waiting.ShowWaitingUI();
    }

    /// <summary>
    /// Called when the game ends. Will activate result ui messages after a delay and hide them again after another predefined time using the given bool.
    /// </summary>
    /// <param name="_playerIsOnWinningTeam">True if the player is on the winning team, false if not.</param>
    public void GameEnded(bool _playerIsOnWinningTeam)
    {
        ui_waiting.UpdateResultsUI(_playerIsOnWinningTeam);

        // The result appears after showResultDelayTime and hides after gameEndedSlowMoTime. The
        // first must be shorter for it to be seen.
        Invoke("ShowResultUI", List.showResultDelayTime);

        Invoke("SlowMoEnded", List.gameEndedSlowMoTime);
    }

    /// <summary>
    /// Show result UI.
    /// </summary>
    [Beebyte.Obfuscator.SkipRename]
    protected void ShowResultUI()
    {
        ui_waiting.ShowResultUI();
    }

    /// <summary>
    /// Hide the result UI.
    /// </summary>
    [Beebyte.Obfuscator.SkipRename]
    protected void SlowMoEnded()
    {
        ui_waiting.HideResultUI();
    }
}
