/*
 * Static hub for game events: each event has a matching Event... method that raises it with its
 * arguments. Listeners such as Settings subscribe in OnEnable and unsubscribe in OnDisable.
 */
using UnityEngine;

public static class Events
{
	/// <summary>
	/// One delegate serves the settings, loadout and store toggles; Settings treats true as the
	/// screen opening and ignores false.
	/// </summary>
	public delegate void Toggle (bool _open);
	public static event Toggle onToggleSettings;
	public static event Toggle onToggleLoadout;
	public static event Toggle onToggleStore;

	public delegate void PlayerHit (PhotonPlayer _player, int _damage);
	public static event PlayerHit onPlayerHit;

	public delegate void PlayerKilled (PhotonPlayer _killer, PhotonPlayer _victim);
	public static event PlayerKilled onPlayerKilled;

	public delegate void Effect ();
	public static event Effect onShake;
	public static event Effect onFired;

	public delegate void DamagedPlayer (Vector3 _position);
	public static event DamagedPlayer onDamagedPlayer;

	public static void EventToggleSettings (bool _open)
	{
		// Each raiser checks for null because an event with no subscribers is null, and invoking
		// it unchecked would throw.
		if (onToggleSettings != null) onToggleSettings(_open);
	}

	public static void EventToggleLoadout (bool _open)
	{
		if (onToggleLoadout != null) onToggleLoadout(_open);
	}

	public static void EventToggleStore (bool _open)
	{
		if (onToggleStore != null) onToggleStore(_open);
	}

	public static void EventPlayerHit (PhotonPlayer _player, int _damage)
	{
		if (onPlayerHit != null) onPlayerHit(_player, _damage);
	}

	public static void EventPlayerKilled (PhotonPlayer _killer, PhotonPlayer _victim)
	{
		if (onPlayerKilled != null) onPlayerKilled(_killer, _victim);
	}

	public static void EventShake ()
	{
		if (onShake != null) onShake();
	}

	public static void EventFired ()
	{
		if (onFired != null) onFired();
	}

	public static void EventDamagedPlayer (Vector3 _position)
	{
		if (onDamagedPlayer != null) onDamagedPlayer(_position);
	}
}
