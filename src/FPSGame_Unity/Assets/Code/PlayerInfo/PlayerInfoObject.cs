using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is a pooled indicator driven by PlayerInfo, which sets the hidden fields and then calls
/// UpdateInfoObject.
/// </summary>
public class PlayerInfoObject : MonoBehaviour
{
    /// <summary>Name of the player</summary>
    public Text text_playername;
    /// <summary>Healthbar of the player</summary>
    public Image image_playerhealth;
    /// <summary>Indicator above the players healthbar</summary>
    public Image image_playerindicator;

    [HideInInspector]
    public string playerName;
    [HideInInspector]
    public float playerHealth;
    [HideInInspector]
    public float playerHealthMax;

    [HideInInspector]
    public bool showAllInfo;
    [HideInInspector]
    public Color color_touse;

    /// <summary>
    /// Refresh all the info on this object
    /// </summary>
    public void UpdateInfoObject()
    {
        // Set all the values
        text_playername.text = playerName;
        text_playername.color = color_touse;
        image_playerhealth.color = color_touse;
        image_playerindicator.color = color_touse;

        // Set the correct healthbar sprite
        if (GetUI.current != null)
        {
            // Max health is truncated to an int to pick the bar sprite.
            Sprite healthbar = GetUI.current.Healthbar((int)playerHealthMax);
            image_playerhealth.sprite = healthbar;
        }

        // A max of zero or less leaves the previous fill instead of dividing by it.
        if (playerHealthMax > 0)
        {
            image_playerhealth.fillAmount = playerHealth / playerHealthMax;
        }

        // Check if we should hide the info
        if (!showAllInfo)
        {
            // At range, only the name and health bar hide. The indicator image always stays
            // visible.
            text_playername.enabled = false;
            image_playerhealth.enabled = false;
        }
        else
        {
            text_playername.enabled = true;
            image_playerhealth.enabled = true;
        }
    }
}
