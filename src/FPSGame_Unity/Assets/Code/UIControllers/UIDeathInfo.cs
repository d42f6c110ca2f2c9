using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIDeathInfo class shows the kills amount and damage the enemy dealt you
/// </summary>
public class UIDeathInfo : MonoBehaviour
{
    /// <summary>Red mask that shows when we're killed</summary>
    public Image mask_deathInfo;
    /// <summary>Transition speed when the red overlay appears</summary>
    public float transitionSpeed;

    /// <summary>The enemy information text that's displayed at the top</summary>
    [Space(10)]
    public Text text_killedby;
    /// <summary>The enemy name</summary>
    public Text text_killer;
    /// <summary>Current health of the killer</summary>
    public Text text_killer_hp;
    /// <summary>Current image that corresponds with the enemy's health</summary>
    public Image image_bar_hp;

    /// <summary>The weapon name that killed us</summary>
    [Space(10)]
    public Text text_weapon_name;
    /// <summary>Weapon icon that killed us</summary>
    public Image image_weapon_icon;

    /// <summary>Amount of points (score) we reached</summary>
    [Space(10)]
    public Text text_you_score;
    /// <summary>Amount of kills we reached</summary>
    public Text text_you_kills;

    /// <summary>Amount of points the enemy reached</summary>
    [Space(5)]
    public Text text_enemy_score;
    /// <summary>Amount of kills the enemy reached</summary>
    public Text text_enemy_kills;

    /// <summary>
    /// Updates the killer information.
    /// </summary>
    /// <param name="_killer">Killer player.</param>
    public void UpdateKillerInfo(PhotonPlayer _killer)
    {
        // Set the correct message
        if (_killer == PhotonNetwork.player)
        {
            // The local player can be its own killer, and that case gets the self message.
            text_killedby.text = List.ui_killedby_self;
        }
        else
        {
            text_killedby.text = List.ui_killedby_enemy;
        }

        // Name
        text_killer.text = _killer.NickName;

        // Killer stats are read from the synced per-player values, indexed by the Syncer slot
        // constants.
        PlayerValues playerVals = PlayerSync.current.GetPlayerValues(_killer);
        int health = playerVals.values[Syncer.healthIndex];
        int healthMax = playerVals.values[Syncer.healthMaxIndex];
        int score = playerVals.values[Syncer.scoreIndex];
        int kills = playerVals.values[Syncer.killsIndex];
        int weaponID = playerVals.values[Syncer.weaponIndex];

        // Count the kill on us in the enemy's kills shown here
        if (_killer != PhotonNetwork.player)
            kills += 1;

        // Health bar
        text_killer_hp.text = health + "/" + healthMax;
        // The bar scales by the killer's remaining health, e.g. 40 of 100 gives 0.4 width.
        image_bar_hp.transform.localScale = new Vector3((float)health / (float)healthMax, 1f, 1f);

        // Weapon icon
        text_weapon_name.text = LoadoutList.weaponNames[weaponID];
        // The same weaponID picks both the name and the icon.
        image_weapon_icon.sprite = GetUI.current.WeaponIcon(weaponID);

        // Enemy statistics
        text_enemy_score.text = score.ToString();
        text_enemy_kills.text = kills.ToString();

        // score and kills are reused for the local player's stats, after the enemy values are
        // already written.
        PlayerValues val = PlayerSync.current.GetPlayerValues(PhotonNetwork.player);

        score = val.values[Syncer.scoreIndex];
        kills = val.values[Syncer.killsIndex];

        // Your statistics
        text_you_score.text = score.ToString();
        text_you_kills.text = kills.ToString();
    }

    /// <summary>
    /// Shows the killed UI elements
    /// </summary>
    public void ShowKilledUI()
    {
        // The fill animation runs in UIEffects, so UIEffects.current must exist in the scene.
        UIEffects.current.ImageFillShow(mask_deathInfo, transitionSpeed);
    }

    /// <summary>
    /// Hides the killed UI elements
    /// </summary>
    public void HideKilledUI()
    {
        UIEffects.current.ImageFillHide(mask_deathInfo, transitionSpeed);
    }
}
