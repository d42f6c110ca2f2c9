using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// This class hides and shows the loading screen.
/// </summary>
public class Loading : MonoBehaviour
{
    /// <summary>Static reference to this class</summary>
    public static Loading current;

    /// <summary>The root GameObject that is hidden or shown.</summary>
    public GameObject loadingObject;
    /// <summary>The background image for the loading Screen</summary>
    public Image loadingBg;

    // Different backgrounds for different locations

    /// <summary>Background picture for the menu</summary>
    public Sprite menuBg;
    /// <summary>Background image for the Japan map</summary>
    public Sprite japanBg;
    /// <summary>Background image for the Egypt map</summary>
    public Sprite egyptBg;
    /// <summary>Background image for the Mexico map</summary>
    public Sprite mexicoBg;

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected void Start()
    {
        // The static reference is set in Start, not Awake, so it is only available once this
        // instance has started.
        current = this;

        // The screen starts hidden. Only ShowLoading turns it on.
        this.loadingObject.SetActive(false);
    }

    protected void OnEnable()
    {
        // Any finished scene load hides the screen, so a screen shown before a load goes away
        // without a HideLoading call.
        SceneManager.sceneLoaded += SceneWasLoaded;
    }

    protected void OnDisable()
    {
        // Unsubscribe on disable so the static sceneLoaded event keeps no handler on a disabled
        // instance.
        SceneManager.sceneLoaded -= SceneWasLoaded;
    }

    /// <summary>
    /// Shows the loading screen.
    /// </summary>
    public void ShowLoading()
    {
        Sprite setTo;

        // Pick a different image for different levels (map backdrops)
        Scene currentScene = SceneManager.GetActiveScene();
        // The backdrop follows the scene that is active at call time. Before a load, that is the
        // scene being left.
        if (currentScene.buildIndex == List.map_japan_buildIndex)
        {
            setTo = this.japanBg;
        }
        else if (currentScene.buildIndex == List.map_egypt_buildIndex)
        {
            setTo = this.egyptBg;
        }
        else if (currentScene.buildIndex == List.map_mexico_buildIndex)
        {
            setTo = this.mexicoBg;
        }
        else
        {
            // Any build index that is not one of the three maps, including the menu, uses the menu
            // backdrop.
            setTo = this.menuBg;
        }
        this.loadingBg.sprite = setTo;

        loadingObject.SetActive(true);
    }

    /// <summary>
    /// Hides the loading screen.
    /// </summary>
    public void HideLoading()
    {
        loadingObject.SetActive(false);
    }

    protected void SceneWasLoaded(Scene _scene, LoadSceneMode _mode)
    {
        loadingObject.SetActive(false);
    }

    /// <summary>
    /// Only a normal quit clears the session flag. If the app ends without this call, the flag
    /// stays as it was.
    /// </summary>
    private void OnApplicationQuit()
    {
        // Tell the system that this session was over properly
        Prefs.SetBool(LoadoutList.session_not_over_key, false);
    }
}
