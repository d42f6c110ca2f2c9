/*
 * Switches the match UI among the perk picker, waiting HUD, match summary, options, loadout and
 * store. Each switch enables and disables CanvasGroups, turns an opaque background on or off,
 * toggles the loadout camera and starts a fading flash. Options, loadout and store open by
 * broadcasting their Events toggle with true and close when the same event fires with false, so
 * this object hears its own openings and its handlers return early or adjust. hasLockedInUpgrades
 * (set once the waiting screen shows) and loadoutIsOpen decide where closing the store leads.
 * Start picks the map background and opens the perk screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIScreensController : MonoBehaviour
{
    protected UIPerks uiPerks;
    protected UIMatchSummary uiMatchSummary;

    private GameObject loadoutCamera;

    public Image mapBackground;
    public Sprite japanBackground;
    public Sprite egyptBackground;
    public Sprite mexicoBackground;
    public Sprite greeceBackground;

    [Space(10)]

    public CanvasGroup gameInfo;
    public CanvasGroup playerInfo;
    public CanvasGroup deathInfo;
    public CanvasGroup waiting;
    public CanvasGroup perks;
    public CanvasGroup matchSummary;
    public CanvasGroup chat;

    [Space(10)]

    public CanvasGroup background;
    public CanvasGroup flash;

    public float flashSpeed;

    protected bool hasLockedInUpgrades;
    protected bool loadoutIsOpen;

    // Use this for initialization
    protected void Start ()
    {
        Scene _currentScene = SceneManager.GetActiveScene();

        // The build index selects the background; any other scene keeps the Image's current
        // sprite.
        if(_currentScene.buildIndex == List.map_japan_buildIndex)
        {
            mapBackground.sprite = japanBackground;
        }
        else if(_currentScene.buildIndex == List.map_egypt_buildIndex)
        {
            mapBackground.sprite = egyptBackground;
        }
        else if(_currentScene.buildIndex == List.map_mexico_buildIndex)
        {
            mapBackground.sprite = mexicoBackground;
        }
        else if(_currentScene.buildIndex == List.map_greece_buildIndex)
        {
            mapBackground.sprite = greeceBackground;
        }

        // The show and hide methods call SetActive on this object, so the scene must hold an
        // active object with this tag when Start runs.
        loadoutCamera = GameObject.FindGameObjectWithTag("loadout_cam");

        uiPerks = GetComponent<UIPerks>();
        uiMatchSummary = GetComponent<UIMatchSummary>();

        // ShowPerkScreen calls UIPerks.SetToDefault, which relies on UIPerks.Start having filled
        // its block lists.
        ShowPerkScreen();

        CloseChat();
	}

    protected void OnEnable()
    {
        Events.onToggleSettings += HideOptions;
        Events.onToggleLoadout += HideLoadout;
        Events.onToggleStore += CloseStore;
    }

    protected void OnDisable()
    {
        Events.onToggleSettings -= HideOptions;
        Events.onToggleLoadout -= HideLoadout;
        Events.onToggleStore -= CloseStore;
    }

    public void ShowPerkScreen()
    {
        uiPerks.SetToDefault();

        StartCoroutine(Flash());

        background.alpha = 1;

        loadoutCamera.SetActive(false);

        EnableCanvasGroup(perks);
        DisableCanvasGroup(waiting);
        DisableCanvasGroup(gameInfo);
        DisableCanvasGroup(playerInfo);
        DisableCanvasGroup(matchSummary);
        DisableCanvasGroup(deathInfo);
        DisableCanvasGroup(chat);
    }

    public void ShowWaitingScreen()
    {
        // Nothing here clears this flag. Later store closes therefore return to the waiting HUD or
        // the loadout instead of the perks.
        hasLockedInUpgrades = true;

        StartCoroutine(Flash());

        background.alpha = 0;

        EnableCanvasGroup(waiting);
        EnableCanvasGroup(playerInfo);
        EnableCanvasGroup(gameInfo);
        EnableCanvasGroup(deathInfo);

        DisableCanvasGroup(perks);
        DisableCanvasGroup(matchSummary);
    }

    public void ShowMatchSummaryScreen()
    {
        // Invoke finds the method by its name string, so renaming ShowSummary breaks the delayed
        // call.
        Invoke("ShowSummary", List.gameEndedSlowMoTime);
    }

    [Beebyte.Obfuscator.SkipRename]
    protected void ShowSummary()
    {
        uiMatchSummary.ShowCards();

        StartCoroutine(Flash());

        background.alpha = 1;

        EnableCanvasGroup(matchSummary);

        DisableCanvasGroup(waiting);
        DisableCanvasGroup(gameInfo);
        DisableCanvasGroup(playerInfo);
        DisableCanvasGroup(deathInfo);
    }

    public void ShowOptions()
    {
        // The broadcast also reaches HideOptions on this object, which returns at once because the
        // value is true.
        Events.EventToggleSettings(true);

        StartCoroutine(Flash());

        background.alpha = 1;

        loadoutCamera.SetActive(false);

        DisableCanvasGroup(waiting);
        DisableCanvasGroup(gameInfo);
        DisableCanvasGroup(playerInfo);
        DisableCanvasGroup(deathInfo);
        DisableCanvasGroup(chat);
    }

    protected void HideOptions(bool _show)
    {
        if (_show) { return; }

        StartCoroutine(Flash());

        background.alpha = 0;

        EnableCanvasGroup(waiting);
        EnableCanvasGroup(gameInfo);
        EnableCanvasGroup(playerInfo);
        EnableCanvasGroup(deathInfo);
    }

    public void ShowLoadout()
    {
        loadoutIsOpen = true;

        Events.EventToggleLoadout(true);

        StartCoroutine(Flash());

        background.alpha = 0;

        loadoutCamera.SetActive(true);

        DisableCanvasGroup(waiting);
        DisableCanvasGroup(gameInfo);
        DisableCanvasGroup(playerInfo);
        DisableCanvasGroup(deathInfo);
    }

    protected void HideLoadout(bool _show)
    {
        if (_show) { return; }

        loadoutIsOpen = false;

        StartCoroutine(Flash());

        background.alpha = 0;

        loadoutCamera.SetActive(false);

        EnableCanvasGroup(waiting);
        EnableCanvasGroup(gameInfo);
        EnableCanvasGroup(playerInfo);
        EnableCanvasGroup(deathInfo);
    }

    public void OpenStore()
    {
        Events.EventToggleStore(true);

        StartCoroutine(Flash());

        background.alpha = 1;

        DisableCanvasGroup(waiting);
        DisableCanvasGroup(gameInfo);
        DisableCanvasGroup(playerInfo);
        DisableCanvasGroup(deathInfo);
        DisableCanvasGroup(perks);
    }

    protected void CloseStore(bool _open)
    {
        if (_open)
        {
            // Opening the store raises this with true. Toggling the loadout off then runs
            // HideLoadout here, which clears loadoutIsOpen and re-enables the HUD groups. The flag
            // is restored afterwards so closing the store can reopen the loadout, and the groups
            // and background are put back. OpenStore then hides the rest once its broadcast
            // returns.
            bool _loadoutWasOpen = loadoutIsOpen;
            Events.EventToggleLoadout(false);
            loadoutIsOpen = _loadoutWasOpen;
            DisableCanvasGroup(waiting);
            DisableCanvasGroup(gameInfo);
            background.alpha = 1;
            return;
        }

        StartCoroutine(Flash());

        // Closing returns to the loadout or waiting HUD after upgrades are locked in, and
        // otherwise to the perk picker, whose opaque background OpenStore already set.
        if (hasLockedInUpgrades)
        {
            if(loadoutIsOpen)
            {
                ShowLoadout();
            }
            else
            {
                background.alpha = 0;
                EnableCanvasGroup(waiting);
                EnableCanvasGroup(gameInfo);
                EnableCanvasGroup(playerInfo);
                EnableCanvasGroup(deathInfo);
            }
        }
        else
        {
            EnableCanvasGroup(perks);
        }
    }

    public void OpenChat()
    {
        EnableCanvasGroup(chat);
    }

    public void CloseChat()
    {
        DisableCanvasGroup(chat);
    }

    public void ToggleChat()
    {
        // activeInHierarchy is false while any parent is inactive, so in that case this branch
        // enables the chat.
        if (chat.gameObject.activeInHierarchy)
        {
            DisableCanvasGroup(chat);
        }
        else
        {
            EnableCanvasGroup(chat);
        }
    }

    /// <summary>
    /// Alpha, interaction, raycast blocking and active state change together, so a group is either
    /// fully usable or fully gone.
    /// </summary>
    protected void EnableCanvasGroup(CanvasGroup _group)
    {
        _group.interactable = true;
        _group.blocksRaycasts = true;
        _group.alpha = 1;
        _group.gameObject.SetActive(true);
    }

    protected void DisableCanvasGroup(CanvasGroup _group)
    {
        _group.interactable = false;
        _group.blocksRaycasts = false;
        _group.alpha = 0;
        _group.gameObject.SetActive(false);
    }

    protected IEnumerator Flash()
    {
        flash.alpha = 1;

        // The flash drops by flashSpeed per second; for example, 4 clears it in about a quarter
        // second. A positive flashSpeed is needed for the loop to finish.
        while (flash.alpha > 0)
        {
            flash.alpha -= Time.deltaTime * flashSpeed;
            yield return null;
        }
    }

}
