// Stand-in for Photon PUN classic (no server): players, rooms and room options, kept by the in-process room server
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class PhotonPlayer {
	public int ID { get; internal set; }
	public string NickName { get; set; }
	public Hashtable CustomProperties { get; internal set; } = new Hashtable();

	internal PhotonPlayer (int id, string nickName) { ID = id; NickName = nickName; }

	// merges (a null value removes the key); OnPhotonPlayerPropertiesChanged({player, changed}) follows
	public void SetCustomProperties (Hashtable propertiesToSet) {
		if (propertiesToSet != null) PhotonNetwork.Enqueue("OnPhotonPlayerPropertiesChanged", (object)new object[] { this, PhotonNetwork.Merge(CustomProperties, propertiesToSet) });
	}

	internal static PhotonPlayer Find (int id) => id == PhotonNetwork.player.ID ? PhotonNetwork.player : PhotonNetwork.room?.players.Find(p => p.ID == id);
}

public class RoomInfo {
	internal int count;
	public string Name { get; internal set; }
	public Hashtable CustomProperties { get; internal set; } = new Hashtable();
	public int MaxPlayers { get; internal set; }
	public virtual int PlayerCount => count;
}

public class Room : RoomInfo {
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal string[] lobbyKeys;   // null: every property is listed
	internal PhotonPlayer master;
	internal int lastActor;

	public override int PlayerCount => players.Count;
	internal bool Full => MaxPlayers > 0 && PlayerCount >= MaxPlayers;

	// merges (a null value removes the key); in this room OnPhotonCustomRoomPropertiesChanged(changed) follows
	public void SetCustomProperties (Hashtable propertiesToSet) {
		if (propertiesToSet == null) return;
		Hashtable changed = PhotonNetwork.Merge(CustomProperties, propertiesToSet);
		if (this == PhotonNetwork.room) PhotonNetwork.Enqueue("OnPhotonCustomRoomPropertiesChanged", changed);
		else PhotonNetwork.ListChanged();
	}

	// as the lobby lists it: only the lobby properties
	internal RoomInfo Listed () {
		var info = new RoomInfo { Name = Name, MaxPlayers = MaxPlayers, count = PlayerCount };
		foreach (var pair in CustomProperties) if (lobbyKeys == null || Array.IndexOf(lobbyKeys, pair.Key) >= 0) info.CustomProperties[pair.Key] = pair.Value;
		return info;
	}
}

public class RoomOptions {
	public byte MaxPlayers;
	public Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby = new string[0];
}

public class TypedLobby { }
