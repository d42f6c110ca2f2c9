/*
 * Static shared state for the local game. It holds ammo, reload progress, health, vertical
 * velocity, acceleration, the local player's transform, the active camera, three spawn flags, a
 * countdown and a list of PhotonPlayerObject entries. Each property reads and writes its static
 * field with no checks or events, so any script can change it and readers see the latest value.
 * Number fields use ObscuredInt and ObscuredFloat from the CodeStage library, converted implicitly
 * to and from int and float in the accessors. Static fields keep their values until overwritten.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Values : MonoBehaviour {

	protected static ObscuredInt clip_size;
	protected static ObscuredInt clip_current;
	protected static ObscuredFloat reload_percentage;

	protected static ObscuredInt health_max;
	protected static ObscuredInt health_current;

	protected static ObscuredFloat velocity_y;
	protected static ObscuredFloat acceleration;

	protected static Transform player_local;
	protected static Camera camera_active;

	protected static bool allowspawning_gamestatus;
	protected static bool allowspawning_playerwantsto;
	protected static bool allowspawning_spawndelay;

	protected static ObscuredInt countdown;

	//Players Register
	public static List<PhotonPlayerObject> photon_players = new List<PhotonPlayerObject> ();

	#region Clip

	public static int ClipSize {
		
		get {
			return clip_size;
		}
		
		set {
			clip_size = value;
		}
	}

	public static int ClipCurrent {

		get {
			return clip_current;
		}

		set {
			clip_current = value;
		}
	}

	public static float ReloadPercentage {
		
		get {
			return reload_percentage;
		}
		
		set {
			reload_percentage = value;
		}
	}

	#endregion

	#region Health

	public static int HealthMax {
		
		get {
			return health_max;
		}
		
		set {
			health_max = value;
		}
	}

	public static int HealthCurrent {
		
		get {
			return health_current;
		}
		
		set {
			health_current = value;
		}
	}

	#endregion

	#region Velocity

	public static float VelocityY {

		get {
			return velocity_y;
		}
		
		set {
			velocity_y = value;
		}
	}

	public static float Acceleration {

		get {
			return acceleration;
		}
		
		set {
			acceleration = value;
		}
	}

	#endregion

	#region Player

	/// <summary>
	/// PlayerSetup.Enable sets this for the owner and Death sets it back to null, so readers must
	/// handle null.
	/// </summary>
	public static Transform PlayerLocal {
		
		get {
			return player_local;
		}
		
		set {
			player_local = value;
		}
	}

	/// <summary>
	/// PlayerViewController.Start and PlayerSetup.Death set this to Camera.main, and
	/// PlayerSetup.Spawn sets it to the owner's player camera.
	/// </summary>
	public static Camera CameraActive {
		
		get {
			return camera_active;
		}
		
		set {
			camera_active = value;
		}
	}

	#endregion

	#region Spawn Boolean

	/// <summary>
	/// The three spawn flags are stored separately and start false; nothing here combines them.
	/// </summary>
	public static bool AllowSpawningGameStatus {
		
		get {
			return allowspawning_gamestatus;
		}
		
		set {
			allowspawning_gamestatus = value;
		}
	}

	public static bool AllowSpawningPlayerWantsTo {
		
		get {
			return allowspawning_playerwantsto;
		}
		
		set {
			allowspawning_playerwantsto = value;
		}
	}

	public static bool AllowSpawningSpawnDelay {
		
		get {
			return allowspawning_spawndelay;
		}
		
		set {
			allowspawning_spawndelay = value;
		}
	}
	
	#endregion

	#region countdown

	/// <summary>
	/// Starts at 0 until a script sets it.
	/// </summary>
	public static int Countdown
	{
		get{
			return countdown;
		}
		
		set{
			countdown = value;
		}
	}

	#endregion
}
