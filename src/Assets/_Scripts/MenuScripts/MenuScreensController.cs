/*
 * Switches the menu between screens by fading canvas groups and moving the menu camera. Each Open
 * or Close method sets the camera target on MenuViewController and calls ShowMenuCanvasGroup,
 * which only sets target alphas. Update then eases every group and the blur background toward
 * those targets each frame. Loadout, store and settings also go through the shared Events toggles,
 * whose close handlers here return the menu to the main group.
 */
using UnityEngine;
using Beebyte.Obfuscator;

public class MenuScreensController : MonoBehaviour
{
    protected MenuViewController menuViewController;

    public CanvasGroup blurBg;
    public float blurBgFadeSpeed;
    private float blurBgTargetAlpha;

    public CanvasGroup[] menuGroups;
    /// <summary>
    /// Parallel to menuGroups: entry i is the target alpha of group i, so it needs at least as many
    /// entries.
    /// </summary>
    public float[] menuGroupsTargetAlpha;

    public int mainGroupIndex;
    public int profileGroupIndex;
    public int developerGroupIndex;
    public int matchmakingGroupIndex;
    public int introGroupIndex;
    public int reviewGroupIndex;

    [Space(10)]
    public float groupFadeSpeed;

    protected void OnEnable()
    {
        Events.onToggleLoadout += CloseLoadout;
        Events.onToggleStore += CloseStore;
        Events.onToggleSettings += CloseSettings;
    }

    protected void OnDisable()
    {
        Events.onToggleLoadout -= CloseLoadout;
        Events.onToggleStore -= CloseStore;
        Events.onToggleSettings -= CloseSettings;
    }

    protected void Start()
    {
        // Set only here, so the Open and Close methods need Start to have run first.
        menuViewController = GetComponentInParent<MenuViewController>();

        // INTRO SEQUENCE
        if (!Prefs.GetBool(LoadoutList.session_not_over_key))
        {
            // The intro shows only while the session flag is false. Setting the flag sends later
            // loads of this menu straight to the main group.
            ShowMenuCanvasGroup(introGroupIndex);

            Prefs.SetBool(LoadoutList.session_not_over_key, true);
        }
        else
        {
            ShowMenuCanvasGroup(mainGroupIndex);
        }
    }

    protected void Update()
    {
        // Menu group fades
        for (int i = 0; i < menuGroups.Length; i++)
        {
            // Mathf.Lerp clamps t to 0..1, so each frame closes a share of the remaining gap: at
            // 60 fps with speed 6 that is 10%. If speed times frame time reaches 1, the alpha
            // snaps to its target.
            menuGroups[i].alpha = Mathf.Lerp(menuGroups[i].alpha, menuGroupsTargetAlpha[i], Time.deltaTime * groupFadeSpeed);
        }

        // Blur background
        blurBg.alpha = Mathf.Lerp(blurBg.alpha, blurBgTargetAlpha, Time.deltaTime * blurBgFadeSpeed);
    }

    // INTRO
    public void CloseIntro()
    {
        ShowMenuCanvasGroup(mainGroupIndex);
    }

    // LOADOUT
    public void OpenLoadout()
    {
        // CloseLoadout returns at once for true, so raising this event does not undo the camera
        // and group changes below.
        Events.EventToggleLoadout(true);
        menuViewController.camTargetTransform = menuViewController.loadoutCamTransform;

        ShowMenuCanvasGroup(null);
    }

    protected void CloseLoadout(bool _open)
    {
        if (_open)
            return;

        menuViewController.camTargetTransform = menuViewController.normalCamTransform;

        ShowMenuCanvasGroup(mainGroupIndex);
    }

    // STORE
    public void OpenStore()
    {
        Events.EventToggleStore(true);
        blurBgTargetAlpha = 1f;
        menuViewController.camTargetTransform = menuViewController.defaultCamTransform;

        ShowMenuCanvasGroup(null);
    }

    protected void CloseStore(bool _open)
    {
        if (_open)
        {
            // The store camera and group are set after this close event is raised, so they replace
            // whatever a loadout-close handler sets.
            Events.EventToggleLoadout(false);
            blurBgTargetAlpha = 1f;
            menuViewController.camTargetTransform = menuViewController.defaultCamTransform;

            ShowMenuCanvasGroup(null);
        }
        else
        {
            blurBgTargetAlpha = 0f;
            menuViewController.camTargetTransform = menuViewController.normalCamTransform;

            ShowMenuCanvasGroup(mainGroupIndex);
        }
    }

    // SETTINGS
    public void OpenSettings()
    {
        Events.EventToggleSettings(true);
        blurBgTargetAlpha = 1f;
        menuViewController.camTargetTransform = menuViewController.defaultCamTransform;

        ShowMenuCanvasGroup(null);
    }

    protected void CloseSettings(bool _open)
    {
        if (_open)
            return;

        blurBgTargetAlpha = 0f;
        menuViewController.camTargetTransform = menuViewController.normalCamTransform;

        ShowMenuCanvasGroup(mainGroupIndex);
    }

    // PROFILE
    public void OpenProfile()
    {
        menuViewController.camTargetTransform = menuViewController.profileCamTransform;

        ShowMenuCanvasGroup(profileGroupIndex);
    }
    public void CloseProfile()
    {
        menuViewController.camTargetTransform = menuViewController.normalCamTransform;

        ShowMenuCanvasGroup(mainGroupIndex);
    }

    // DEVELOPER
    public void OpenDeveloper()
    {
        menuViewController.camTargetTransform = menuViewController.defaultCamTransform;

        ShowMenuCanvasGroup(developerGroupIndex);
    }
    public void CloseDeveloper()
    {
        menuViewController.camTargetTransform = menuViewController.normalCamTransform;

        ShowMenuCanvasGroup(mainGroupIndex);
    }

    // MATCHMAKING
    public void OpenMatchmaking()
    {
        menuViewController.camTargetTransform = menuViewController.matchmakingCamTransform;

        ShowMenuCanvasGroup(matchmakingGroupIndex);
    }
    public void CloseMatchmaking()
    {
        menuViewController.camTargetTransform = menuViewController.normalCamTransform;

        ShowMenuCanvasGroup(mainGroupIndex);
    }

    // REVIEW
    public void OpenReviewScreen()
    {
        // Called by RatingController when its review prompt opens.
        menuViewController.camTargetTransform = menuViewController.normalCamTransform;

        ShowMenuCanvasGroup(reviewGroupIndex);
    }
    public void CloseReviewScreen()
    {
        ShowMenuCanvasGroup(mainGroupIndex);
    }

    // OTHER
    protected void ShowMenuCanvasGroup(int? _groupIndex)
    {
        // Hide all menu groups
        for (int j = 0; j < menuGroups.Length; j++)
        {
            // Raycasts stop at once while the alpha only fades, so a group that is fading out
            // cannot take clicks.
            menuGroups[j].blocksRaycasts = false;
            menuGroupsTargetAlpha[j] = 0f;
        }

        // null leaves every group hidden; an index outside menuGroups throws.
        if (_groupIndex != null)
        {
            menuGroups[_groupIndex.Value].blocksRaycasts = true;
            menuGroupsTargetAlpha[_groupIndex.Value] = 1f;
        }
    }
}
