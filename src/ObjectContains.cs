/*
 * Checks the argument arrays and hashtables that Photon callbacks receive; a short array, a null
 * table or a missing key gives false instead of throwing.
 */
using ExitGames.Client.Photon;

public static class ObjectContains
{
	public static bool HashtableContains (Hashtable _table, object _key)
	{
		return _table != null && _table.ContainsKey(_key);
	}

	// _object is {player, changed properties}, as OnPhotonPlayerPropertiesChanged gets it
	public static bool ContainsPlayer (this object[] _object, PhotonPlayer _player)
	{
		return _object.Length > 0 && _object[0] as PhotonPlayer == _player;
	}

	public static bool ContainsProperty (this object[] _object, object _key)
	{
		return _object.Length > 1 && HashtableContains(_object[1] as Hashtable, _key);
	}
}
