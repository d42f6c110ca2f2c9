// Stand-in for Unity (UnityEngine): Time, Debug, Application, Screen, Input, PlayerPrefs, Resources, Camera, audio and render assets
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
	public static class Time {
		static float delta, scale = 1, step = 0.02f;
		internal static bool inFixed;
		public static float time { get; internal set; }
		public static float deltaTime { get => inFixed ? fixedDeltaTime : delta; internal set => delta = value; }
		public static float timeScale {
			get => scale;
			set { if (value < 0 || value > 100) Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); else scale = value; }
		}
		public static float fixedDeltaTime { get => step; set => step = Math.Max(0.0001f, value); }
	}

	public static class Debug {
		public static void Log (object message) => Console.Error.WriteLine(message);
		public static void LogError (object message) => Console.Error.WriteLine("Error: " + message);
		public static void LogException (Exception exception) => Console.Error.WriteLine("Exception: " + exception);
	}

	public static class Application {
		public static string version => "0.5.3";   // the latest entry of the game's changelog (DeveloperMenuController)
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath => Host.DataPath;
		public static void OpenURL (string url) => Console.WriteLine("OpenURL " + url);
	}

	public static class Screen {
		/// <summary>
		/// The screen is a fixed 1920 by 1080 here whatever the window is, whereas Unity reports
		/// the current screen or window size.
		/// </summary>
		public static int width => 1920;
		public static int height => 1080;
	}

	public struct Touch {
		public Vector2 position;
	}

	public static class Input {
		public static Touch GetTouch (int index) => Host.Touches[index];
	}

	// kept as JSON in <persistentDataPath>/playerprefs.json, written on every change
	public static class PlayerPrefs {
		static Dictionary<string, object> d;
		static string File => Path.Combine(Host.DataPath, "playerprefs.json");
		static Dictionary<string, object> D { get { if (d == null) Load(); return d; } }

		internal static void Load () {
			d = new Dictionary<string, object>();
			if (!System.IO.File.Exists(File)) return;
			foreach (var p in JsonSerializer.Deserialize<Dictionary<string, string[]>>(System.IO.File.ReadAllText(File)))
				d[p.Key] = p.Value[0] == "i" ? int.Parse(p.Value[1], CultureInfo.InvariantCulture)
					: p.Value[0] == "f" ? float.Parse(p.Value[1], CultureInfo.InvariantCulture) : (object)p.Value[1];
		}

		public static void Save () {
			Directory.CreateDirectory(Host.DataPath);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(D.ToDictionary(p => p.Key, p => new[] {
				p.Value is int ? "i" : p.Value is float ? "f" : "s", Convert.ToString(p.Value, CultureInfo.InvariantCulture) })));
		}

		static T Get<T> (string key, T def) => D.TryGetValue(key, out var v) && v is T t ? t : def;
		static void Set (string key, object value) { D[key] = value; Save(); }
		public static int GetInt (string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat (string key, float defaultValue = 0) => Get(key, defaultValue);
		public static string GetString (string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt (string key, int value) => Set(key, value);
		public static void SetFloat (string key, float value) => Set(key, value);
		public static void SetString (string key, string value) => Set(key, value ?? "");
		public static bool HasKey (string key) => D.ContainsKey(key);
		public static void DeleteAll () { D.Clear(); Save(); }
	}

	public static class Resources {
		public static Object Load (string path) => Host.resources.TryGetValue(path, out var o) ? o : null;
		public static Object Load (string path, Type type) { var o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
		public static T Load<T> (string path) where T : Object => Load(path) as T;
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		// the enabled camera tagged MainCamera
		public static Camera main => Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
		// pinhole projection: vertical field of view over the screen height; z is the depth in front of the camera
		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), z = Math.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
			return new Vector3(Screen.width / 2f + v.x / z * f, Screen.height / 2f + v.y / z * f, v.z);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play plays nothing and only sets isPlaying when a clip is assigned, and nothing here
		/// clears it, whereas Unity's isPlaying turns false when a non-looping clip ends;
		/// PlayOneShot does nothing at all.
		/// </summary>
		public void Play () => isPlaying = clip != null;
		public void PlayOneShot (AudioClip clip, float volumeScale = 1) { }
	}

	public class AudioListener : Behaviour { }

	public class Material : Object {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class Sprite : Object { }

	public class CanvasGroup : Behaviour {
		public float alpha = 1;
		public bool interactable = true, blocksRaycasts = true;
	}
}
