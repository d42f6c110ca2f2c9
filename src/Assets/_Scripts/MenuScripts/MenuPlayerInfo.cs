/*
 * Shows the player's name, level and experience progress in a UI panel that follows a 3D point
 * seen by the menu camera. The texts refresh at start and whenever CloudSaver or
 * ProfileMenuController raise their static events, and the panel moves every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPlayerInfo : Photon.MonoBehaviour
{
    public Camera menuCam;
    public Transform playerInfoTarget;
    public RectTransform playerInfoUIObject;
    public Text[] playerNameText;
    public Text levelText;
    public Text xpInfoText;
    public RectTransform xpBarTransform;
    public Vector2 referenceResolution;

    void Start()
    {
        CalculateLevel();

        OnChangedName();

        CloudSaver.current.SaveGame();
    }

    void OnEnable()
    {
        // These static events outlive this object, which is why OnDisable removes the same
        // handlers.
        ProfileMenuController.onChangedName += OnChangedName;

        CloudSaver.onDataUpdated += CalculateLevel;
        CloudSaver.onDataUpdated += OnChangedName;
    }

    void OnDisable()
    {
        ProfileMenuController.onChangedName -= OnChangedName;

        CloudSaver.onDataUpdated -= CalculateLevel;
        CloudSaver.onDataUpdated -= OnChangedName;
    }

    void OnChangedName()
    {
        for (int i = 0; i < playerNameText.Length; i++)
        {
            playerNameText[i].text = Prefs.GetString(LoadoutList.player_name_key);
        }
    }

    protected void Update()
    {
        // Screen position of the target orb
        Vector3 _viewPos = menuCam.WorldToScreenPoint(playerInfoTarget.position);

        // z is the depth in front of the camera; when the target is behind it, the panel keeps its
        // last spot. For example, on 1920x1080 a point at pixel (1200, 700) becomes (240, 160)
        // from the centre.
        if (_viewPos.z > 0)
        {
            // Device resolution
            Vector3 _screenCenter = new Vector3(Screen.width, Screen.height, 0) / 2;
            // Screen position relative to the middle of the screen
            _viewPos -= _screenCenter;
            playerInfoUIObject.localPosition = _viewPos;

            // Scales with screen width only, e.g. 1920 / 1280 = 1.5.
            float _uiRatio = (Screen.width / referenceResolution.x);
            playerInfoUIObject.localScale = new Vector3(_uiRatio, _uiRatio, _uiRatio);
        }
    }

    void CalculateLevel()
    {
        int _totalXP = Prefs.GetInt(LoadoutList.xp_key);

        int _currentLevel = 0;
        // Scans from the highest threshold down, so the first one the XP reaches gives the level.
        // With {0, 100, 300, 600} and 350 XP this is level 2, shown as "50 of 300 EXP." with the
        // bar at 50/300. XP below the first threshold changes nothing.
        for (int i = LoadoutList.level_xp_required.Length - 1; i >= 0; i--)
        {
            if (_totalXP >= LoadoutList.level_xp_required[i])
            {
                _currentLevel = i;
                levelText.text = i.ToString();

                int _currentLevelXp = 0;
                if (_currentLevel < LoadoutList.level_xp_required.Length - 1)
                {
                    _currentLevelXp = _totalXP - LoadoutList.level_xp_required[i];
                }
                else
                {
                    // At the top level the bar shows the last span with 0 still needed, so it is
                    // full. This needs at least two thresholds.
                    _currentLevelXp = LoadoutList.level_xp_required[LoadoutList.level_xp_required.Length - 1] - LoadoutList.level_xp_required[LoadoutList.level_xp_required.Length - 2];
                }

                int _requiredXp = 0;
                if (_currentLevel < LoadoutList.level_xp_required.Length - 1)
                {
                    _requiredXp = LoadoutList.level_xp_required[i + 1] - _totalXP;
                }
                else
                {
                    _requiredXp = 0;
                }

                xpInfoText.text = string.Format("{0:#,##0.##}", _currentLevelXp) + " of " + string.Format("{0:#,##0.##}", _currentLevelXp + _requiredXp) + " EXP.";

                xpBarTransform.localScale = new Vector2((float)_currentLevelXp / (_currentLevelXp + _requiredXp), 1f);

                break;
            }
        }
    }
}
