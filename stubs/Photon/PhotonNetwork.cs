// Stand-in for Photon PUN classic (no server): PhotonNetwork, the client of one room server inside the process
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork {
	public static PhotonLogLevel logLevel = PhotonLogLevel.ErrorsOnly;
	/// <summary>
	/// In this stub sendRate is stored and reset but read nowhere, unlike PUN, where it sets how
	/// often messages are sent. Only sendRateOnSerialize times the serialize ticks.
	/// </summary>
	public static int sendRate = 20, sendRateOnSerialize = 10;
	public static bool connected { get; internal set; }
	public static bool connectedAndReady => connected;
	public static PhotonPlayer player { get; internal set; } = new PhotonPlayer(-1, "");
	public static string playerName { get => player.NickName; set => player.NickName = value; }
	public static Room room { get; internal set; }
	public static PhotonPlayer[] playerList => room == null ? new[] { player } : room.players.OrderBy(p => p.ID).ToArray();
	public static PhotonPlayer masterClient => room?.master;
	public static bool isMasterClient => room != null && room.master == player;

	// the server's state
	internal static readonly List<Room> rooms = new List<Room>();
	internal static readonly List<(GameObject go, PhotonPlayer owner)> instantiated = new List<(GameObject, PhotonPlayer)>();
	internal static int lastViewId = 1000;

	// callbacks wait for the handler's Update of the next frame (frames counts its Updates)
	internal static readonly List<(string method, object[] args, int frame)> queue = new List<(string, object[], int)>();
	static PhotonHandler handler;
	static int frames;
	static float lastUpdate, tick;

	internal static void Handler () {
		if (handler != null) return;
		var go = new GameObject("PhotonMono");
		Object.DontDestroyOnLoad(go);
		handler = go.AddComponent<PhotonHandler>();
		lastUpdate = Time.time;
	}

	// a call made in a frame whose handler Update is still to come waits one Update more
	internal static void Enqueue (string method, params object[] args) {
		Handler();
		queue.Add((method, args, Time.time != lastUpdate ? frames + 1 : frames));
	}

	internal static void Pump () {
		frames++;
		lastUpdate = Time.time;
		while (queue.Count > 0 && queue[0].frame < frames) {
			var call = queue[0];
			queue.RemoveAt(0);
			Host.Broadcast(call.method, call.args);
		}
		if ((tick += Host.FrameStep) < 1f / sendRateOnSerialize - 1e-4f) return;
		tick = 0;
		foreach (var view in Object.FindObjectsOfType<PhotonView>()) view.Serialize();
	}

	internal static void Reset () {
		connected = false;
		room = null;
		player = new PhotonPlayer(-1, "");
		rooms.Clear(); instantiated.Clear(); queue.Clear();
		lastViewId = 1000;
		sendRate = 20; sendRateOnSerialize = 10;
		tick = 0;
	}

	// merges the properties (a null value removes) and returns the changed ones
	internal static Hashtable Merge (Hashtable target, Hashtable set) {
		var changed = new Hashtable();
		foreach (var pair in set) {
			changed[pair.Key] = pair.Value;
			if (pair.Value == null) target.Remove(pair.Key); else target[pair.Key] = pair.Value;
		}
		return changed;
	}

	internal static void ListChanged () {
		if (connected && room == null) Enqueue("OnReceivedRoomListUpdate");
	}

	/// <summary>
	/// In this stub gameVersion is ignored and connected turns true at once. In PUN the version
	/// separates players of different versions, and the connection completes later.
	/// </summary>
	public static bool ConnectUsingSettings (string gameVersion) {
		if (connected) return false;
		connected = true;
		Enqueue("OnConnectedToPhoton");
		Enqueue("OnReceivedRoomListUpdate");
		return true;
	}

	static bool InLobby (string operation) {
		if (connected && room == null) return true;
		Debug.LogError(operation + " failed: the client is not connected and in the lobby.");
		return false;
	}

	static void Enter (Room r) {
		player.ID = ++r.lastActor;
		r.players.Add(player);
		r.master ??= player;
		room = r;
		Enqueue("OnJoinedRoom");
	}

	static void Fail (string callback, short code, string message) => Enqueue(callback, (object)new object[] { code, message });

	// a room whose lobby properties equal the expected ones, not full (expectedMaxPlayers 0: any size)
	public static bool JoinRandomRoom (Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers) {
		if (!InLobby("JoinRandomRoom")) return false;
		Room r = rooms.FirstOrDefault(x => !x.Full && (expectedMaxPlayers == 0 || x.MaxPlayers == expectedMaxPlayers)
			&& (expectedCustomRoomProperties == null || expectedCustomRoomProperties.All(e => Equals(x.Listed().CustomProperties[e.Key], e.Value))));
		if (r == null) Fail("OnPhotonRandomJoinFailed", 32760, "No match found");
		else Enter(r);
		return true;
	}

	public static bool JoinRoom (string roomName) {
		if (!InLobby("JoinRoom")) return false;
		Room r = rooms.Find(x => x.Name == roomName);
		if (r != null && !r.Full) Enter(r);
		else Fail("OnPhotonJoinRoomFailed", r == null ? (short)32758 : (short)32765, r == null ? "Game does not exist" : "Game full");
		return true;
	}

	public static bool CreateRoom (string roomName, RoomOptions roomOptions, TypedLobby typedLobby) {
		if (!InLobby("CreateRoom")) return false;
		roomName ??= System.Guid.NewGuid().ToString();
		// In this stub a name that is already taken returns true with no callback at all, unlike
		// PUN, where the server refuses it and OnPhotonCreateRoomFailed follows.
		if (rooms.Exists(x => x.Name == roomName)) return true;
		roomOptions ??= new RoomOptions();
		var r = new Room { Name = roomName, MaxPlayers = roomOptions.MaxPlayers, lobbyKeys = roomOptions.CustomRoomPropertiesForLobby ?? new string[0] };
		if (roomOptions.CustomRoomProperties != null) Merge(r.CustomProperties, roomOptions.CustomRoomProperties);
		rooms.Add(r);
		Enter(r);
		return true;
	}

	public static RoomInfo[] GetRoomList () => rooms.Select(r => r.Listed()).ToArray();

	public static void LoadLevel (int levelNumber) => SceneManager.LoadScene(levelNumber);

	/// <summary>
	/// In this stub the group is ignored and the object spawns even outside a room. PUN uses the
	/// group as the interest group and refuses to instantiate when not in a room.
	/// </summary>
	public static GameObject Instantiate (string prefabName, Vector3 position, Quaternion rotation, byte group) => Spawn(player, prefabName, position, rotation);

	// the prefab's views carry the new ids and owner into the clone (its Awake already sees them), then are cleared
	internal static GameObject Spawn (PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation) {
		var prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder."); return null; }
		var views = prefab.GetComponentsInChildren<PhotonView>(true);
		foreach (var v in views) { v.viewID = ++lastViewId; v.ownerId = owner.ID; }
		var go = Object.Instantiate(prefab, position, rotation);
		foreach (var v in views) { v.viewID = v.ownerId = 0; }
		instantiated.RemoveAll(o => o.go == null);
		instantiated.Add((go, owner));
		return go;
	}

	/// <summary>
	/// In this stub only the local object is destroyed, with no ownership check and nothing sent to
	/// the others, unlike PUN's Destroy.
	/// </summary>
	public static void Destroy (GameObject targetGo) => Object.Destroy(targetGo);
}

// the hidden DontDestroyOnLoad object that delivers the callbacks and runs the serialize ticks, as PUN's PhotonHandler
class PhotonHandler : MonoBehaviour {
	void Update () => PhotonNetwork.Pump();
}
