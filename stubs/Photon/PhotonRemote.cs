// Stand-in for Photon PUN classic (no server): the other players' side, for the example and the tests (they run no game code)
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonRemote {
	// the RPCs this client sent to the others
	public static readonly List<(PhotonView view, string method, object[] args, PhotonTargets target)> Sent = new List<(PhotonView, string, object[], PhotonTargets)>();

	// a room in the lobby hosted by another player (its master), with playerCount players (all properties listed)
	public static Room HostRoom (string name, Hashtable props, int maxPlayers, int playerCount) {
		var r = new Room { Name = name, MaxPlayers = maxPlayers };
		if (props != null) PhotonNetwork.Merge(r.CustomProperties, props);
		for (int i = Math.Max(playerCount, 1); i > 0; i--) r.players.Add(new PhotonPlayer(++r.lastActor, "Player" + r.lastActor));
		r.master = r.players[0];
		PhotonNetwork.rooms.Add(r);
		PhotonNetwork.ListChanged();
		return r;
	}

	// another player enters the local room
	public static PhotonPlayer Join (string nickName) {
		Room r = PhotonNetwork.room ?? throw new InvalidOperationException("The local player is not in a room.");
		var p = new PhotonPlayer(++r.lastActor, nickName);
		r.players.Add(p);
		PhotonNetwork.Enqueue("OnPhotonPlayerConnected", p);
		return p;
	}

	// the player leaves its room and a master leaving passes the role to the lowest actor number; in the local room
	// OnMasterClientSwitched(new master) if so, the player's objects are destroyed at once, then OnPhotonPlayerDisconnected(player)
	public static void Leave (PhotonPlayer player) {
		Room r = PhotonNetwork.rooms.Find(x => x.players.Contains(player));
		if (r == null || player == PhotonNetwork.player) return;
		r.players.Remove(player);
		bool switched = r.master == player;
		if (switched) r.master = r.players.OrderBy(p => p.ID).FirstOrDefault();
		if (r != PhotonNetwork.room) {
			if (r.players.Count == 0) PhotonNetwork.rooms.Remove(r);
			PhotonNetwork.ListChanged();
			return;
		}
		if (switched) PhotonNetwork.Enqueue("OnMasterClientSwitched", r.master);
		foreach (var o in PhotonNetwork.instantiated.Where(o => o.owner == player).ToArray()) {
			UnityEngine.Object.DestroyImmediate(o.go);
			PhotonNetwork.instantiated.Remove(o);
		}
		PhotonNetwork.Enqueue("OnPhotonPlayerDisconnected", player);
	}

	public static GameObject Spawn (PhotonPlayer owner, string prefabName, Vector3 pos, Quaternion rot) => PhotonNetwork.Spawn(owner, prefabName, pos, rot);

	// that player's next update of the view, read by its observers at the next serialize tick
	public static void Serialize (PhotonView view, params object[] values) => view.pending = values;

	// another player's RPC on the view: it runs here at once
	public static void RPC (PhotonView view, string method, params object[] args) => view.Execute(method, args);

	// for tests: disconnected, no rooms, players, callbacks, records or view ids
	public static void Reset () {
		PhotonNetwork.Reset();
		Sent.Clear();
	}
}
