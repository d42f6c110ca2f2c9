/*
 * Lists the current Photon rooms as a vertical column of buttons taken from a reused pool. The
 * template button is the first pool entry, and more copies are added when rooms outnumber buttons.
 * On each refresh every button is parked off-screen, then one button per room is placed and filled
 * from the room's name, player counts and lobby-visible mode and map. It refreshes on start and on
 * each room-list update from PUN.
 */
using Photon;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ExitGames.Client.Photon;

public class ServerBrowserController : Photon.MonoBehaviour
{
    public GameObject browserObjectOriginal;
    public RectTransform browserObjectParent;
    /// <summary>
    /// Row pitch is the template height plus buttonSpacing, e.g. 80 + 10 = 90.
    /// </summary>
    protected float buttonHeight;
    public float buttonSpacing;

    /// <summary>
    /// Off-screen spot for pool buttons that have no room in this refresh.
    /// </summary>
    private Vector2 hiddenPos = new Vector2(0, 1000);

    /// <summary>
    /// The pool never shrinks, so buttons from a longer earlier list are reused instead of
    /// destroyed.
    /// </summary>
    protected List<GameObject> activeBrowserObjects = new List<GameObject>();

    [Space(10)]
    public Sprite japanIcon;
    public Sprite egyptIcon;
    public Sprite mexicoIcon;
    public Sprite greeceIcon;

    [Space(10)]
    public GameObject lookingText;

    protected void Start()
    {
        buttonHeight = browserObjectOriginal.GetComponent<RectTransform>().rect.height + buttonSpacing;
        activeBrowserObjects.Add(browserObjectOriginal);

        RefreshServerBrowser();
    }

    protected void OnReceivedRoomListUpdate()
    {
        RefreshServerBrowser();
    }

    public void RefreshServerBrowser()
    {
        RoomInfo[] rooms = PhotonNetwork.GetRoomList();

        if (rooms.Length > 0)
        {
            lookingText.SetActive(false);
        }
        else
        {
            lookingText.SetActive(true);
        }

        // Make enough place for buttons
        while (activeBrowserObjects.Count < rooms.Length)
        {
            // Instantiate
            GameObject _button = Instantiate(browserObjectOriginal);

            activeBrowserObjects.Add(_button);
            // SetParent keeps world values by default, which is why position and scale are set
            // again below.
            _button.transform.SetParent(browserObjectParent);
        }

        // Reset buttons to hidden position
        for(int i=0; i<activeBrowserObjects.Count; i++)
        {
            activeBrowserObjects[i].transform.localPosition = hiddenPos;
        }

        // Prepare room info for browser button
        for (int i = 0; i < rooms.Length; i++)
        {
            // x is half the template width and y steps down by buttonHeight, so with 90 the third
            // room (i = 2) sits at y = -180.
            activeBrowserObjects[i].GetComponent<RectTransform>().localPosition = new Vector2((browserObjectOriginal.GetComponent<RectTransform>().rect.width / 2), -buttonHeight * i);
            activeBrowserObjects[i].GetComponent<RectTransform>().localScale = browserObjectOriginal.transform.localScale;

            ServerBrowserObject _browserObject = activeBrowserObjects[i].GetComponent<ServerBrowserObject>();
            if (_browserObject != null)
            {
                // Server name
                _browserObject.ServerName = rooms[i].Name;
                _browserObject.serverNameText.text = rooms[i].Name;

                // Gamemode name
                string _gamemodeName = string.Empty;
                object _gamemodeIndex;
                // Mode and map can be read here only because room creators list them in
                // CustomRoomPropertiesForLobby. An unknown mode index leaves the name empty.
                if (rooms[i].CustomProperties.TryGetValue(List.nw_room_key_gamemode, out _gamemodeIndex))
                {
                    if ((int)_gamemodeIndex == List.freeforall_index)
                    {
                        _gamemodeName = List.gamemode_1_name;
                    }
                    else if ((int)_gamemodeIndex == List.teamdeathmatch_index)
                    {
                        _gamemodeName = List.gamemode_2_name;
                    }
                }

                // Players string
                string _playerCurrent = rooms[i].PlayerCount.ToString();
                // A room counts as full only when PlayerCount equals MaxPlayers, and then its
                // button is disabled. The info text reads like "|Gamemode: Free For All| |Players:
                // 3 of 8|".
                string _playerMax = rooms[i].MaxPlayers.ToString();

                // If full don't let user enter
                _browserObject.serverButton.interactable = rooms[i].PlayerCount != rooms[i].MaxPlayers;

                // Server info
                _browserObject.serverInfoText.text = "|Gamemode: " + _gamemodeName + "| |Players: " + _playerCurrent + " of " + _playerMax + "|";

                // Server Map Icon
                object _mapIndex;
                if (rooms[i].CustomProperties.TryGetValue(List.nw_room_key_map, out _mapIndex))
                {
                    Sprite _spriteToShow;
                    if ((int)_mapIndex == List.map_japan_buildIndex)
                    {
                        _spriteToShow = japanIcon;
                    }
                    else if ((int)_mapIndex == List.map_egypt_buildIndex)
                    {
                        _spriteToShow = egyptIcon;
                    }
                    else if ((int)_mapIndex == List.map_mexico_buildIndex)
                    {
                        _spriteToShow = mexicoIcon;
                    }
                    else
                    {
                        // Any map index without its own case, including the greece index, shows
                        // the greece icon.
                        _spriteToShow = greeceIcon;
                    }
                    _browserObject.mapIcon.sprite = _spriteToShow;
                }
            }
        }

        // Set container height
        browserObjectParent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, buttonHeight * rooms.Length);
    }
}
