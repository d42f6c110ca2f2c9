using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info displayed on top of players on screen
/// </summary>
public class PlayerInfo : MonoBehaviour
{
    /// <summary>Container where the info objects get placed</summary>
    public Transform playerInfoContainer;
    /// <summary>Original object that's instantiated per player</summary>
    public GameObject playerInfoObjectOriginal;
    /// <summary>How many of these info objects should be initiated at start?</summary>
    public int playerInfoObjectsAmount;

    /// <summary>Offset for the bar above a player to show where it's hp is</summary>
    public Vector3 indicatorOffset;

    /// <summary>The reference resolution for the scale of the player info objects</summary>
    public Vector2 referenceResolution;
    /// <summary>Position to move the indicator objects to when we need to hide them</summary>
    public Vector2 hidingPos;

    /// <summary>Enemy indicators are hidden when something on this mask blocks the line of sight</summary>
    public LayerMask indicatorMask;

    /// <summary>When player are closer then this distance, display them by name and health bar</summary>
    public float maxDistShowAll;

    // Locals

    /// <summary>Contains all the info objects' transforms</summary>
    protected List<Transform> playerInfoObjects = new List<Transform>();
    /// <summary>Contains the playerInfoObject scripts per index</summary>
    protected List<PlayerInfoObject> playerInfoObjectsScripts = new List<PlayerInfoObject>();

    protected void Start()
    {
        SetupInfoObjects(); // Instantiate a bunch of info objects
    }

    /// <summary>
    /// Creates playerInfoObjectsAmount amount of info objects and adds them to the playerInfoObjects list
    /// </summary>
    protected void SetupInfoObjects()
    {
        // The pool size is fixed at start. Slot i is later used for the player at index i.
        for (int i = 0; i < playerInfoObjectsAmount; i++)
        {
            GameObject go = Instantiate(playerInfoObjectOriginal);
            go.transform.SetParent(playerInfoContainer);
            playerInfoObjects.Add(go.transform);
            PlayerInfoObject pio = go.GetComponent<PlayerInfoObject>();
            playerInfoObjectsScripts.Add(pio);
            // Pooled objects are parked at hidingPos instead of being disabled.
            go.transform.localPosition = hidingPos;
        }
        // The template is destroyed after cloning, so this setup must not run a second time.
        Destroy(playerInfoObjectOriginal); // Remove original
    }

    protected void Update()
    {
        // Move all objects out of the way first
        for (int i = 0; i < playerInfoObjects.Count; i++)
        {
            // Every frame starts with all indicators hidden. Only players passing every check
            // below are moved back on screen.
            playerInfoObjects[i].localPosition = hidingPos;
        }
        // Handy reference for the photonPlayers list
        List<PhotonPlayerObject> playerList = Values.photon_players;

        // Are we in a match? This camera can be null when we're in the menu
        if (Values.CameraActive == null)
            return;

        // Loop through all the players we have
        for (int i = 0; i < playerList.Count; i++)
        {
            // should we show the info?
            bool show = true;

            // Find player team
            object otherPlayerTeam;
            // This reads the local player's own team, then compares it with the listed player's
            // team. If the local team is unset, no occlusion check runs and the enemy color is
            // used.
            if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_team, out otherPlayerTeam))
            {
                // if the other player is not on our team, only show it when nothing blocks the view
                if ((int)otherPlayerTeam != playerList[i].playerTeam)
                {
                    // Only players on another team are hidden when geometry on indicatorMask
                    // blocks the line to the camera. Teammates show through walls.
                    if (Physics.Linecast(playerList[i].playerPosition, Values.CameraActive.transform.position, indicatorMask))
                    {
                        // The other player is blocked by an object
                        show = false;
                    }
                }
            }

            // should we show this player's info?
            if (show)
            {
                // This is the position we want to make symbolic, make it relative to the indicatorOffset
                Vector3 targetPos = playerList[i].playerPosition + indicatorOffset;
                // Reference to the camera for calculations
                Camera cam = Values.CameraActive;
                // Make the worldspace point to screen optic
                Vector3 screenPos = cam.WorldToScreenPoint(targetPos);

                // If screenPos.z <= 0f then the target is behind us
                if (screenPos.z > 0f)
                {
                    // Get our transform
                    Transform playerInfoTransform = playerInfoObjects[i];
                    // Indicator slots pair with players by list index, so slot i always shows
                    // playerList[i].
                    PlayerInfoObject infoObject = playerInfoObjectsScripts[i];

                    // When it's null, don't try to execute this part
                    if ((playerInfoTransform != null) && (infoObject != null))
                    {
                        // we substract the center of the screen since the UI 
                        // objects are placed relative to the center
                        Vector3 posAdjustment = new Vector3(Screen.width, Screen.height, 0f) / 2;
                        // Example: at 1920x1080, screen point (960, 540) becomes local (0, 0), the
                        // container center.
                        screenPos -= posAdjustment;
                        playerInfoTransform.localPosition = screenPos;

                        // Scale our scale to fit our referenceResolution
                        float scaleToUse = Screen.width / referenceResolution.x;
                        // Scale follows screen width only, e.g. 1280 wide against a 1920 reference
                        // gives about 0.67.
                        playerInfoTransform.localScale = new Vector3(scaleToUse, scaleToUse, scaleToUse);

                        // Should we make it friendly or enemy colored?
                        if (otherPlayerTeam != null && (int)otherPlayerTeam == playerList[i].playerTeam)
                        {
                            infoObject.color_touse = ColorPalette.current.color_ui_friendly;
                        }
                        else
                        {
                            infoObject.color_touse = ColorPalette.current.color_ui_enemy;
                        }

                        // Determine if we're going to show all info, based on distance
                        if (Vector3.Distance(playerList[i].playerPosition, Values.CameraActive.transform.position) < maxDistShowAll)
                        {
                            // Name and health are copied only when close. Farther away, the object
                            // keeps the last values it was given.
                            infoObject.playerName = playerList[i].playerName;
                            infoObject.playerHealth = playerList[i].playerHealth;
                            infoObject.playerHealthMax = playerList[i].playerHealthMax;
                            infoObject.showAllInfo = true;
                        }
                        else
                        {
                            infoObject.showAllInfo = false;
                        }

                        // Refresh the info on the object
                        infoObject.UpdateInfoObject();
                    }
                }
                else
                {
                    // Hide our transform again, since this player is behind us
                    playerInfoObjects[i].localPosition = hidingPos;
                }
            }
        }
    }
}
