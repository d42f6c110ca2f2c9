/*
 * Keeps a table of ten integer slots per player, replicated over Photon RPC. SyncValue broadcasts
 * a player/index/value triple, and each receiver's SV stores it and raises both events. When
 * someone joins, this client rebroadcasts all of its own slots so the newcomer learns them.
 * Lookups create an all-zero entry for unknown players rather than failing. `current` points at
 * the last instance to run Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSync : Photon.MonoBehaviour {

	public delegate void PlayerSynced (PhotonPlayer _player);
	public event PlayerSynced onPlayerSynced;

	public delegate void PlayerSyncedValue (PhotonPlayer _player, byte _index, int _value);
	public static event PlayerSyncedValue onPlayerSyncedValue;

	public static PlayerSync current;

	public Dictionary<PhotonPlayer, PlayerValues> players = new Dictionary<PhotonPlayer, PlayerValues> ();

	void Awake () {
		current = this;
	}

	public void SyncValue (PhotonPlayer _player, byte _index, int _value) {
		
		// PhotonTargets.All includes the sender, so the local table is updated through the same SV
		// path as remote ones.
		photonView.RPC ("SV", PhotonTargets.All, _player, _index, _value);

	}

	[PunRPC]
	public void SV (PhotonPlayer _player, byte _index, int _value) {

		if (!players.ContainsKey (_player)) {
			players.Add (_player, new PlayerValues ());
		
		} 

		PlayerValues _playerVal = players [_player];
		// An index of 10 or more throws, since values has ten entries.
		_playerVal.values [_index] = _value;

		if (onPlayerSynced != null) {
			onPlayerSynced (_player);
		}

		if (onPlayerSyncedValue != null) {
			onPlayerSyncedValue (_player, _index, _value);
		}
	}

	void OnPhotonPlayerConnected (PhotonPlayer _player) {

		// Dictionary.Add throws if an entry for this player already exists, for example one
		// created earlier by SV or a lookup.
		players.Add (_player, new PlayerValues ());

		PlayerValues _playerVal = GetPlayerValues (PhotonNetwork.player);

		for (int i = 0; i < _playerVal.values.Length; i++) {
			// Every slot is sent, including zeros that were never set.
			SyncValue (PhotonNetwork.player, (byte)i, _playerVal.values [i]);
		}

	}

	void OnPhotonPlayerDisconnected (PhotonPlayer _player) {
		if (players.ContainsKey (_player)) {
			players.Remove (_player);
		}
	}

	public PlayerValues GetPlayerValues (PhotonPlayer _player) {

		PlayerValues _outValue;

		if (players.TryGetValue (_player, out _outValue)) {
			return _outValue;
		}
			
		players.Add (_player, new PlayerValues ());

		return players [_player];

	}

	public int GetPlayerValue (PhotonPlayer _player, int _index) {

		PlayerValues _outValue;

		if (players.TryGetValue (_player, out _outValue)) {
			return _outValue.values [_index];
		}

		players.Add (_player, new PlayerValues ());

		return players [_player].values [_index];

	}

}

/// <summary>
/// Ten slots, all zero until synced; indexes such as Syncer.skinIndex select a slot.
/// </summary>
public class PlayerValues {

	public int[] values = new int[10];

}
