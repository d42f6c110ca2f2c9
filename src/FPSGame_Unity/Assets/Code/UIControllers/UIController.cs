using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// RequireComponent makes Unity add these to the same GameObject, and Start reads them with
/// GetComponent.
/// </summary>
[RequireComponent(typeof(Hitmarker))]
[RequireComponent(typeof(KillDamageFeed))]
[RequireComponent(typeof(AddedHealthEffect))]

// We manage the game's UI

public class UIController : Photon.MonoBehaviour // This means we can access the photonview component directly (this.photonView)
{
    // Get the required components
    protected Hitmarker hitmarker;
    protected KillDamageFeed killDamageFeed;
    protected AddedHealthEffect healthEffect;

    /// <summary>Canvasgroup used to fade in the game's UI</summary>
    public CanvasGroup playerUIGroup;
    /// <summary>The speed at which the canvasgroup fades in</summary>
    public float fadeSpeed;

    /// <summary>GameObjects to hide 'n' seek with the settings</summary>
    public GameObject[] objectsToHide;

    // Healthbar
    [Space(10)]
    public Text text_health_max;
    public Text text_health_current;
    public RectTransform rectTransform_healthbar;
    public Image image_healthbar;

    // Clipbar
    [Space(10)]
    public Text text_clip_size;
    public Text text_clip_current;

    // Reload timer
    [Space(10)]
    public Image image_reloadtimer;

    /// <summary>
    /// The reload percentage we change the color to the friendly color 
    /// because the timer is almost done
    /// </summary>
    public float reloadDonePercentage;

    protected void OnEnable()
    {
        // Static events are subscribed here and removed in OnDisable, so they hold no handler of a
        // disabled controller.
        PlayerSync.onPlayerSyncedValue += OnPlayerSyncedValue;
        Events.onPlayerHit += PlayerHit;
        Events.onPlayerKilled += PlayerKilled;
        Events.onToggleSettings += SettingsToggled;

        // Every enable restarts the fade from fully transparent.
        playerUIGroup.alpha = 0f;
    }

    protected void OnDisable()
    {
        PlayerSync.onPlayerSyncedValue -= OnPlayerSyncedValue;
        Events.onPlayerHit -= PlayerHit;
        Events.onPlayerKilled -= PlayerKilled;
        Events.onToggleSettings -= SettingsToggled;
    }

    protected void SettingsToggled(bool _show)
    {
        for (int i = 0; i < objectsToHide.Length; i++)
        {
            // Opening the settings hides these objects, and closing them shows the objects again.
            objectsToHide[i].SetActive(!_show);
        }
    }

    protected void Start()
    {
        // Gather local script instances
        hitmarker = GetComponent<Hitmarker>();
        killDamageFeed = GetComponent<KillDamageFeed>();
        healthEffect = GetComponent<AddedHealthEffect>();

        // Hide reload timer
        image_reloadtimer.enabled = false;

        // Update the healthbar
        UpdateHealthBar();
    }

    private void OnPlayerSyncedValue(PhotonPlayer _player, byte _index, int _value)
    {
        // This fires for any player's synced value. Only a max health change swaps the bar sprite,
        // and the bar's scale is set every frame in Update.
        if (_index == Syncer.healthMaxIndex)
        {
            UpdateHealthBar();
        }
    }

    protected void UpdateHealthBar()
    {
        // Get the max health
        int maxHealth = PlayerSync.current.GetPlayerValue(PhotonNetwork.player, Syncer.healthMaxIndex);

        // Get the right healthbar
        Sprite healthbar = GetUI.current.Healthbar(maxHealth);
        image_healthbar.sprite = healthbar;
    }

    protected void Update()
    {
        // Fade in
        if (playerUIGroup.alpha < 1f)
        {
            // Each frame covers a fraction of the remaining gap, e.g. fadeSpeed 2 at 60 fps closes
            // about 3% per frame, so the fade slows near the end.
            playerUIGroup.alpha = Mathf.Lerp(playerUIGroup.alpha, 1f, Time.deltaTime * fadeSpeed);
        }

        // Update health bar info
        text_health_max.text = Values.HealthMax.ToString();
        text_health_current.text = Values.HealthCurrent.ToString();
        // Example: 75 of 100 health scales the bar to 0.75 width.
        rectTransform_healthbar.localScale = new Vector2((float)Values.HealthCurrent / (float)Values.HealthMax, 1f);

        // Update gun clip info
        text_clip_current.text = Values.ClipCurrent.ToString();
        text_clip_size.text = Values.ClipSize.ToString();

        // Should we hide the reload timer because we're not reloading?
        if (Values.ReloadPercentage == 0f)
        {
            // A percentage of exactly 0 means no reload is running.
            image_reloadtimer.enabled = false;
        }
        else
        {
            // Is the reload time almost over? change the color of the timer
            if (Values.ReloadPercentage > reloadDonePercentage)
            {
                // Past reloadDonePercentage the timer jumps to full and uses the friendly color.
                image_reloadtimer.color = ColorPalette.current.color_ui_friendly;
                image_reloadtimer.fillAmount = 1f;
            }
            else
            {
                image_reloadtimer.color = ColorPalette.current.color_ui_default;
                image_reloadtimer.fillAmount = Values.ReloadPercentage;
            }
            image_reloadtimer.enabled = true;
        }
    }

    protected void PlayerHit(PhotonPlayer _victim, int _damage)
    {
        // Show the hitmarker
        hitmarker.HitPlayer();
        // Show a hit popup
        killDamageFeed.HitPlayer(_damage);
    }

    protected void PlayerKilled(PhotonPlayer _killer, PhotonPlayer _victim)
    {
        // If we killed someone, we show the respective effects
        if (_killer == PhotonNetwork.player)
        {
            // Kill effects show only when the local player is the killer. Hit effects above show
            // for every hit event.
            killDamageFeed.KilledPlayer(_victim);
            hitmarker.KilledPlayer();
        }
    }
}
