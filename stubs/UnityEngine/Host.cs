// Stand-in for Unity (UnityEngine): Host, the player loop the program drives (scenes, prefabs, frames, messages)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>(), building;
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<(MonoBehaviour b, string name, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(Object o, float time)> doomed = new List<(Object, float)>();
		internal static List<Action> later = new List<Action>(); // a service's answers, each run at the start of the next frame
		internal static int defer, frameCount, scene, pendingScene = -1;
		internal static bool assetMode, inFrame;
		static float fixedAcc;
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

		public static float FrameStep { get; set; } = 1 / 60f;
		public static List<Touch> Touches = new List<Touch>();

		static string dataPath;
		public static string DataPath {
			get => dataPath ??= Path.GetFullPath(Environment.GetEnvironmentVariable("ROCKETSHOCK_DATA") ?? "data");
			set { dataPath = Path.GetFullPath(value); PlayerPrefs.Load(); }
		}

		public static void RegisterScene (int buildIndex, Action build) => scenes[buildIndex] = build;
		public static void RegisterResource (string path, Object asset) {
			asset.name ??= path.Substring(path.LastIndexOf('/') + 1);
			resources[path] = asset;
		}

		public static GameObject Prefab (string path, Action<GameObject> build) {
			bool was = assetMode;
			assetMode = true; defer++;
			try {
				var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				build?.Invoke(go);
				return (GameObject)(resources[path] = go);
			} finally { assetMode = was; defer--; }
		}

		// the editor's Move Up on a component: a scene keeps its components in the order set there, also above one they require
		public static void MoveUp (Component c) {
			var list = c.gameObject.components;
			int i = list.IndexOf(c);
			Component above = list[i - 1];
			list[i - 1] = c;
			list[i] = above;
			if (c is MonoBehaviour b && above is MonoBehaviour a) { behaviours.Remove(b); behaviours.Insert(behaviours.IndexOf(a), b); }
		}

		internal static void LoadScene (int index) {
			if (!scenes.ContainsKey(index)) { Debug.LogError("Scene with build index " + index + " couldn't be loaded: not registered."); return; }
			pendingScene = index;
			// In this stub a call outside a frame, with nothing deferred, loads the scene at once.
			// Unity's LoadScene finishes loading in the next frame.
			if (!inFrame && defer == 0) LoadPending();
		}

		static bool loading;
		// unloads all but DontDestroyOnLoad objects, builds the scene with messages held, then Awake/OnEnable, then sceneLoaded
		static void LoadPending () {
			if (loading) return;
			loading = true;
			try {
				while (pendingScene >= 0) {
					int index = pendingScene;
					pendingScene = -1;
					foreach (var go in objects.ToArray()) if (!go.destroyed && !go.transform.root.gameObject.keep) go.Kill();
					Clean();
					scene = index;
					building = new List<GameObject>();
					defer++;
					try { scenes[index](); } finally { defer--; }
					var built = building;
					building = null;
					foreach (var go in built) Activate(go);
					SceneManager.RaiseLoaded(new Scene { buildIndex = index });
				}
			} finally { loading = false; building = null; }
		}

		static void Clean () {
			behaviours.RemoveAll(b => b.destroyed);
			Physics.colliders.RemoveAll(c => c.destroyed);
			Physics.bodies.RemoveAll(b => b.destroyed);
			invokes.RemoveAll(i => i.b.destroyed);
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
		}

		public static void Frame () {
			inFrame = true;
			frameCount++;
			// In this stub each frame advances time by the fixed FrameStep, whatever the wall
			// clock, while in Unity deltaTime follows the real time between frames.
			Time.deltaTime = FrameStep * Time.timeScale;
			Time.time += Time.deltaTime;
			var answers = later.ToArray();
			later.Clear();
			foreach (var a in answers) try { a(); } catch (Exception x) { Debug.LogException(x); }
			StartPass();
			fixedAcc += Time.deltaTime;
			// In this stub a frame runs at most 20 fixed steps and the remainder carries over to
			// later frames. Unity caps the catch-up with Time.maximumDeltaTime instead.
			for (int n = 0; fixedAcc >= Time.fixedDeltaTime && n < 20; n++) {
				fixedAcc -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			StartPass();
			Each("Update");
			foreach (var i in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToArray()) {
				if (invokes.Remove(i) && !i.b.destroyed) Call(i.b, i.name);
			}
			foreach (var c in coroutines.ToArray()) if (!c.done && !c.owner.destroyed && c.Ready) c.Step();
			Each("LateUpdate");
			foreach (var d in doomed.ToArray()) if (d.time <= Time.time) { doomed.Remove(d); Object.DestroyImmediate(d.o); }
			Clean();
			inFrame = false;
			LoadPending();
		}

		public static void Run (float seconds) {
			for (int n = (int)Math.Round(seconds / FrameStep); n > 0; n--) Frame();
		}

		public static void Broadcast (string method, params object[] args) {
			foreach (var b in behaviours.ToArray()) if (b.on && !b.destroyed) Call(b, method, args);
		}

		public static void Reset () {
			foreach (var go in objects.ToArray()) go.Kill();
			Clean();
			invokes.Clear(); coroutines.Clear(); doomed.Clear(); later.Clear(); Touches.Clear();
			pendingScene = -1;
			Time.time = Time.deltaTime = 0; Time.timeScale = 1; fixedAcc = 0;
			// In this stub Reset seeds Random with 0, so runs repeat the same numbers, unlike
			// Unity, which picks a different seed at startup.
			Random.rng = new System.Random(0);
		}

		static void StartPass () {
			for (int i = 0; i < behaviours.Count; i++) {
				var b = behaviours[i];
				if (b.on && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
			}
		}

		static void Each (string message) {
			for (int i = 0, n = behaviours.Count; i < n; i++) {
				var b = behaviours[i];
				if (b.on && b.started && !b.destroyed) Call(b, message);
			}
		}

		// Awake (once) and OnEnable for this object's behaviours and its children's, when active in the scene
		internal static void Activate (GameObject go) {
			if (defer > 0 || go.asset || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray()) if (c is MonoBehaviour b) Wake(b);
			foreach (var ch in go.transform.children.ToArray()) Activate(ch.gameObject);
		}

		internal static void Deactivate (GameObject go) {
			foreach (var c in go.components.ToArray()) if (c is MonoBehaviour b) Sleep(b);
			foreach (var c in coroutines) if (c.owner.gameObject == go) c.done = true;
			foreach (var ch in go.transform.children.ToArray()) Deactivate(ch.gameObject);
		}

		internal static void Wake (MonoBehaviour b) {
			if (defer > 0 || b.destroyed || b.gameObject.asset || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.isOn && !b.on && !b.destroyed && b.gameObject.activeInHierarchy) { b.on = true; Call(b, "OnEnable"); }
		}

		internal static void Sleep (MonoBehaviour b, bool destroy = false) {
			if (b.on) { b.on = false; Call(b, "OnDisable"); }
			if (destroy && b.awoken && !b.destroyed) { b.awoken = false; Call(b, "OnDestroy"); }
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// calls a message by name at any access level, as Unity; an IEnumerator result runs as a coroutine
		internal static void Call (MonoBehaviour b, string name, params object[] args) {
			var key = (b.GetType(), name, args.Length);
			if (!methods.TryGetValue(key, out var m)) {
				for (Type t = key.Item1; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && (x.GetParameters().Length == args.Length || x.GetParameters().Length == 0))
						?? t.GetMethods(All).FirstOrDefault(x => x.Name == name);
				methods[key] = m;
			}
			if (m == null) return;
			int n = m.GetParameters().Length;
			if (n != 0 && n != args.Length) return;
			try {
				if (m.Invoke(b, n == 0 ? null : args) is IEnumerator e && !b.destroyed) b.StartCoroutine(e);
			} catch (Exception x) { Debug.LogException(x is TargetInvocationException t ? t.InnerException : x); }
		}
	}
}
