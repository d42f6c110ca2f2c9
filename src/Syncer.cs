// The indexes of PlayerValues.values, synced for every player through PlayerSync.
public static class Syncer
{
	/// <summary>
	/// Each index names one slot of PlayerValues.values, e.g. health at 2.
	/// </summary>
	public static int weaponIndex = 0;
	public static int skinIndex = 1;
	public static int healthIndex = 2;
	public static int healthMaxIndex = 3;
	public static int killsIndex = 4;
	public static int deathsIndex = 5;
	public static int scoreIndex = 6;
	public static int damageIndex = 7;
	public static int streakCurrentIndex = 8;
	public static int streakMaxIndex = 9;

	/// <summary>
	/// The index is a byte while the fields above are ints, so callers must cast them.
	/// </summary>
	public static void Sync (PhotonPlayer _player, byte _index, int _value)
	{
		PlayerSync.current.SyncValue(_player, _index, _value);
	}
}
