// The start: does what Unity does for the game (registers the scenes and prefabs, loads the menu, runs frames)
// and reads the player's commands from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main (string[] _args)
	{
		for (int i = 0; i + 1 < _args.Length; i++)
			if (_args[i] == "--data") Host.DataPath = _args[i + 1];

		Start();
		Console.WriteLine("Rocket Shock 3D: type call, type, input, wait, show, remote, pause, resume or quit");
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.Write(Commands.Run(line));
		Console.Write(Commands.Run("quit"));
		return 0;
	}

	// Registers the scenes and the prefabs, loads the menu and lets it start
	public static void Start ()
	{
		Prefabs.Register();
		Host.RegisterScene(0, MenuScene.Build);
		foreach (int map in List.map_indexes) {
			int index = map;
			Host.RegisterScene(index, () => MapScene.Build(index));
		}
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		Host.Run(1f);
	}
}

// The player's hands and eyes: each command does what a button, a field or the screen does, and returns what it printed
public static class Commands
{
	public static string Run (string _line)
	{
		string[] words = _line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return "";
		try {
			switch (words[0]) {
			case "call": return Call(words[1], words.Skip(2).ToArray());
			case "type": return Type(words[1], string.Join(" ", words.Skip(2)));
			case "input": return Input(words[1], string.Join(" ", words.Skip(2)));
			case "wait": Host.Run(Number(words[1])); return "";
			case "show": return Show(words.Length > 1 ? words[1] : null);
			case "remote": return Remote(words.Skip(1).ToArray());
			case "pause": Host.Broadcast("OnApplicationPause", true); return "";
			case "resume": Host.Broadcast("OnApplicationPause", false); return "";
			case "quit": Host.Broadcast("OnApplicationQuit"); return "";
			}
			return "unknown command: " + words[0] + "\n";
		} catch (Exception e) {
			return "error: " + (e.InnerException ?? e).Message + "\n";
		}
	}

	// call Component[#n].Method args: the public method on the n-th active object holding that component
	static string Call (string _target, string[] _args)
	{
		string[] parts = _target.Split('.');
		Component component = Find(parts[0]);
		MethodInfo method = component.GetType().GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Length == _args.Length);
		object[] values = method.GetParameters().Select((p, i) => Convert(_args[i], p.ParameterType)).ToArray();
		object result = method.Invoke(component, values);
		return method.ReturnType == typeof(void) ? "" : result + "\n";
	}

	// type Component[#n].field text: types into that InputField and ends the edit
	static string Type (string _target, string _text)
	{
		string[] parts = _target.Split('.');
		Component component = Find(parts[0]);
		InputField field = (InputField)component.GetType().GetField(parts[1]).GetValue(component);
		field.text = _text;
		field.onEndEdit.Invoke(_text);
		return "";
	}

	static string Input (string _name, string _value)
	{
		if (_name == "Touch") { // one finger on the screen at x y, or lifted (off)
			string[] xy = _value.Split(' ');
			Host.Touches.Clear();
			if (xy[0] != "off") Host.Touches.Add(new Touch { position = new Vector2(Number(xy[0]), Number(xy[1])) });
			return "";
		}
		FieldInfo field = typeof(Inputs).GetField(_name);
		field.SetValue(null, Convert(_value, field.FieldType));
		return "";
	}

	// show [Component]: each visible text (under that component's objects) as path: text
	public static string Show (string _component)
	{
		StringBuilder screen = new StringBuilder();
		Component[] under = _component == null ? null : Active(_component);
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>()) {
			if (!text.enabled || string.IsNullOrEmpty(text.text) || !Visible(text.transform)) continue;
			if (under != null && !under.Any(c => text.transform == c.transform || IsChild(text.transform, c.transform))) continue;
			screen.Append(Path(text.transform)).Append(": ").Append(text.text.Replace("\n", " ")).Append('\n');
		}
		return screen.ToString();
	}

	// remote ...: what the other players do (they run no game code here: their moves come through Photon)
	static string Remote (string[] _args)
	{
		switch (_args[0]) {
		case "room": // room name mode map [players] [max]: a room that another player hosts
			Hashtable props = new Hashtable {
				{ List.nw_room_key_gamemode, int.Parse(_args[2]) }, { List.nw_room_key_map, int.Parse(_args[3]) },
				{ List.nw_room_key_scorelimit, List.nw_room_default_scorelimit }, { List.nw_room_key_points_kill, List.nw_room_default_pointsforkill },
				{ List.nw_room_key_game_status, List.game_status_running }, { List.nw_room_key_countdown, List.gameEndedWaitTime },
				{ List.nw_room_key_game_time, List.nw_room_default_gametime }, { List.nw_room_key_winningteam, 0 } };
			PhotonRemote.HostRoom(_args[1], props, _args.Length > 5 ? int.Parse(_args[5]) : 8, _args.Length > 4 ? int.Parse(_args[4]) : 1);
			return "";
		case "join": // join nick: another player enters this room
			PhotonRemote.Join(_args[1]);
			return "";
		case "leave":
			PhotonRemote.Leave(Other(_args[1]));
			return "";
		case "spawn": // spawn nick x y z: that player's player appears there, and its health syncs when its spawn is done
			PhotonPlayer player = Other(_args[1]);
			foreach (GameObject old in GameObject.FindGameObjectsWithTag("player").Where(p => p.GetComponent<PhotonView>().owner == player))
				UnityEngine.Object.DestroyImmediate(old); // as its SpawnController does before spawning again
			GameObject go = PhotonRemote.Spawn(player, "player", Vector(_args, 2), Quaternion.identity);
			PhotonRemote.Serialize(go.GetComponent<PhotonView>(), Vector(_args, 2), (short)0, (short)0);
			Host.Run(go.GetComponent<PlayerView>().spawnTime + 0.1f);
			PlayerHealthFast health = go.GetComponent<PlayerHealthFast>();
			Sync(player, Syncer.healthMaxIndex, health.maxHpStandard);
			Sync(player, Syncer.healthIndex, health.maxHpStandard);
			return "";
		case "move": // move nick x y z [yaw]: that player's next position update
			PhotonView view = Player(Other(_args[1])).GetComponent<PhotonView>();
			PhotonRemote.Serialize(view, Vector(_args, 2), (short)(_args.Length > 5 ? Number(_args[5]) : 0), (short)0);
			return "";
		case "prop": // prop nick key value: that player sets one of its properties
			Other(_args[1]).SetCustomProperties(new Hashtable { { _args[2], int.Parse(_args[3]) } });
			return "";
		case "hit": // hit nick damage: that player damages the local player, as its PlayerHealthFast.ModifyHealth does
			PhotonPlayer attacker = Other(_args[1]);
			PhotonView target = Values.PlayerLocal.GetComponent<PhotonView>();
			PlayerValues values = PlayerSync.current.GetPlayerValues(PhotonNetwork.player);
			int damage = int.Parse(_args[2]);
			PhotonRemote.RPC(target, "SL", attacker, -damage, Player(attacker).transform.position);
			Sync(PhotonNetwork.player, Syncer.healthIndex, Mathf.Clamp(values.values[Syncer.healthIndex] - damage, 0, values.values[Syncer.healthMaxIndex]));
			return "";
		}
		return "unknown remote command: " + _args[0] + "\n";
	}

	static void Sync (PhotonPlayer _player, int _index, int _value)
	{
		PhotonRemote.RPC(PlayerSync.current.photonView, "SV", _player, (byte)_index, _value);
	}

	// another player in the local room by nick: one that joined, or one of a hosted room's (Player1, Player2, ...)
	static PhotonPlayer Other (string _nick)
	{
		return PhotonNetwork.playerList.FirstOrDefault(p => p != PhotonNetwork.player && p.NickName == _nick) ?? throw new Exception("no other player " + _nick + " in the room");
	}

	static GameObject Player (PhotonPlayer _owner)
	{
		return GameObject.FindGameObjectsWithTag("player").First(p => p.GetComponent<PhotonView>().owner == _owner);
	}

	static Component Find (string _name)
	{
		string[] parts = _name.Split('#');
		Component[] found = Active(parts[0]);
		if (found.Length == 0) throw new Exception("no active " + parts[0]);
		return found[parts.Length > 1 ? int.Parse(parts[1]) : 0];
	}

	static Component[] Active (string _name)
	{
		System.Type type = typeof(Values).Assembly.GetType(_name) ?? typeof(GameObject).Assembly.GetTypes().First(t => t.Name == _name);
		return UnityEngine.Object.FindObjectsOfType(type).Cast<Component>().ToArray();
	}

	static object Convert (string _value, System.Type _type)
	{
		if (_type == typeof(float)) return Number(_value);
		if (_type.IsEnum) return Enum.Parse(_type, _value);
		if (typeof(Component).IsAssignableFrom(_type)) // an object of the scene, by name
			return UnityEngine.Object.FindObjectsOfType(_type).Cast<Component>().First(c => c.name == _value);
		return System.Convert.ChangeType(_value, _type, CultureInfo.InvariantCulture);
	}

	static float Number (string _value)
	{
		return float.Parse(_value, CultureInfo.InvariantCulture);
	}

	static Vector3 Vector (string[] _args, int _start)
	{
		return new Vector3(Number(_args[_start]), Number(_args[_start + 1]), Number(_args[_start + 2]));
	}

	static bool Visible (Transform _t)
	{
		for (; _t != null; _t = _t.parent) {
			CanvasGroup group = _t.GetComponent<CanvasGroup>();
			if (group != null && group.alpha < 0.5f) return false;
			Image mask = _t.GetComponent<Image>();
			if (mask != null && mask.fillAmount < 0.01f) return false; // a fill mask emptied shows nothing
		}
		return true;
	}

	static bool IsChild (Transform _t, Transform _parent)
	{
		for (; _t != null; _t = _t.parent) if (_t == _parent) return true;
		return false;
	}

	static string Path (Transform _t)
	{
		return _t.parent == null ? _t.name : Path(_t.parent) + "/" + _t.name;
	}
}
