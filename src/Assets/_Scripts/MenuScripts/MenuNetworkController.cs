/*
 * Connects the menu to Photon on start and turns the menu's join buttons into matchmaking
 * requests. Each Join method checks the connection and the inProgress flag, records the wanted
 * mode and map, and asks Photon for a matching random room. When no room matches, PUN calls
 * OnPhotonRandomJoinFailed, which creates a room from those recorded values. Both joining and
 * creating end in OnJoinedRoom, which loads the scene stored in the room's map property.
 * Disconnects and failed connects lead back to ConnectToPhotonNetwork.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Beebyte.Obfuscator;

public class MenuNetworkController : Photon.MonoBehaviour
{
    protected int connectionRetryTime = 3;

    private int desiredGameModeIndex;
    private int desiredMapIndex;
    private bool inProgress;

    private void Start()
    {
        Application.targetFrameRate = 60;
        Time.timeScale = List.defaultTimeScale;
        // With the List values this gives 0.01 * 1 = 0.01 s, so physics steps scale with the time
        // scale.
        Time.fixedDeltaTime = List.fixedTimestep * Time.timeScale;

        PhotonNetwork.logLevel = PhotonLogLevel.ErrorsOnly;
        ConnectToPhotonNetwork();
    }

    /// <summary>
    /// Also run by name through Invoke in OnFailedToConnectToPhoton, so the method name and that
    /// string must match. The application version is passed as the Photon game version, so only
    /// builds with the same version string share rooms.
    /// </summary>
    [SkipRename]
    void ConnectToPhotonNetwork()
    {
        if (!PhotonNetwork.connected)
        {
            inProgress = false;
            PhotonNetwork.playerName = Prefs.GetString(LoadoutList.player_name_key);
            PhotonNetwork.ConnectUsingSettings(Application.version);
        }
    }

    public void JoinFreeForAll()
    {
        if (!IsConnectedAndReady() || inProgress)
            return;

        inProgress = true;

        // Set the desired values to be compared to when OnPhotonRandomJoinFailed() is called
        desiredGameModeIndex = List.freeforall_index;
        desiredMapIndex = 0;

        // Only the mode is filtered, so any map of that mode matches. This works because new rooms
        // list the mode key in CustomRoomPropertiesForLobby.
        Hashtable filter = new Hashtable { { List.nw_room_key_gamemode, List.freeforall_index } };

        PhotonNetwork.JoinRandomRoom(filter, 0);

        Loading.current.ShowLoading();
    }

    public void JoinTeamDeathmatch()
    {
        if (!IsConnectedAndReady() || inProgress)
            return;

        inProgress = true;

        // Set the desired values to be compared to when OnPhotonRandomJoinFailed() is called
        desiredGameModeIndex = List.teamdeathmatch_index;
        desiredMapIndex = 0;

        Hashtable filter = new Hashtable { { List.nw_room_key_gamemode, List.teamdeathmatch_index } };

        PhotonNetwork.JoinRandomRoom(filter, 0);

        Loading.current.ShowLoading();
    }

    public void JoinSpecificMap(int _desiredMap)
    {
        if (!IsConnectedAndReady() || inProgress)
            return;

        inProgress = true;

        // Set the desired values to be compared to when OnPhotonRandomJoinFailed() is called
        desiredGameModeIndex = List.freeforall_index;
        desiredMapIndex = _desiredMap;

        // Filters on map only, so a room of either mode on that map matches. If none exists, the
        // new room is free-for-all on this map.
        Hashtable filter = new Hashtable { { List.nw_room_key_map, _desiredMap } };

        PhotonNetwork.JoinRandomRoom(filter, 0);

        Loading.current.ShowLoading();
    }

    public void JoinSpecificRoom(string _roomName)
    {
        if (!IsConnectedAndReady() || inProgress)
            return;

        inProgress = true;

        PhotonNetwork.JoinRoom(_roomName);

        Loading.current.ShowLoading();
    }

    void OnJoinedRoom()
    {
        object mapIndex;
        if (PhotonNetwork.room.CustomProperties.TryGetValue(List.nw_room_key_map, out mapIndex))
        {
            PhotonNetwork.LoadLevel((int)mapIndex);

            inProgress = false;
        }
    }

    void OnPhotonJoinRoomFailed()
    {
        inProgress = false;

        Loading.current.HideLoading();
    }

    void OnPhotonRandomJoinFailed()
    {
        if (!IsConnectedAndReady())
            return;

        // Health pickups all Visible/Spawned
        int[] _healthPickupInfo = new int[20];
        for (int i = 0; i < _healthPickupInfo.Length; i++)
        {
            _healthPickupInfo[i] = 1;
        }

        // Pick a random map if none was requested
        if (desiredMapIndex == 0)
        {
            // Integer Random.Range excludes its max, so adding 1 makes the last entry reachable.
            // With map_indexes {1,2,3,4} this is Range(1, 5), which gives 1 to 4.
            desiredMapIndex = UnityEngine.Random.Range(List.map_indexes[0], List.map_indexes[List.map_indexes.Length - 1] + 1);
        }

        Hashtable hashtable = new Hashtable
        {
            { List.nw_room_key_gamemode, desiredGameModeIndex },
            { List.nw_room_key_map, desiredMapIndex },
            { List.nw_room_key_scorelimit, List.nw_room_default_scorelimit },
            { List.nw_room_key_points_kill, List.nw_room_default_pointsforkill },
            { List.nw_room_key_game_status, List.game_status_running },
            { List.nw_room_key_health_pickups, _healthPickupInfo },
            { List.nw_room_key_countdown, List.gameEndedWaitTime },
            { List.nw_room_key_game_time, List.nw_room_default_gametime },
            { List.nw_room_key_winningteam, 0 }
        };

        string[] _ourCustomProperties = new string[]
        {
            List.nw_room_key_gamemode,
            List.nw_room_key_map
        };

        RoomOptions options = new RoomOptions
        {
            MaxPlayers = 8,
            CustomRoomProperties = hashtable,
            CustomRoomPropertiesForLobby = _ourCustomProperties
        };

        // Create unique room names with timestamps
        string _roomname = "alpha" + DateTime.Now.Hour + DateTime.Now.Minute + DateTime.Now.Second + DateTime.Now.Millisecond;

        // Time parts are joined without padding, so 14:05:09.037 gives "alpha145937". Creating a
        // room also joins it, so OnJoinedRoom then loads the chosen map.
        PhotonNetwork.CreateRoom(_roomname, options, null);

        Loading.current.ShowLoading();
    }

    void OnConnectedToPhoton()
    {
        inProgress = false;
    }

    void OnDisconnectedFromPhoton()
    {
        inProgress = false;

        ConnectToPhotonNetwork();
    }

    void OnFailedToConnectToPhoton()
    {
        inProgress = false;

        Invoke("ConnectToPhotonNetwork", connectionRetryTime);
    }

    bool IsConnectedAndReady()
    {
        // connectedAndReady is stricter than connected. While connected but not yet ready,
        // ConnectToPhotonNetwork does nothing and the caller just gets false.
        bool result = PhotonNetwork.connectedAndReady;

        if (!result)
        {
            ConnectToPhotonNetwork();
        }

        return result;
    }
}
