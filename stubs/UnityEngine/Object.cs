// Stand-in for Unity (UnityEngine): Object (null-on-destroy, Instantiate cloning, Destroy), Component, Behaviour, inspector attributes
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool Dead (Object o) => (object)o == null || o.destroyed;
		public static bool operator == (Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public static implicit operator bool (Object o) => !Dead(o);
		public override bool Equals (object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode () => base.GetHashCode();
		/// <summary>
		/// The short type name is used, so a GameObject prints as "name (GameObject)"; Unity prints
		/// the full type name, as in "name (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString () => name + " (" + GetType().Name + ")";

		public static T Instantiate<T> (T original) where T : Object => Clone(original, null, null);
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, position, rotation);

		static T Clone<T> (T original, Vector3? pos, Quaternion? rot) where T : Object {
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// Unity's Instantiate makes a new copy of an asset such as a Material, but here the
			// same instance comes back.
			if (src == null) return original;   // assets (materials, clips, ...) are shared, not copied
			var map = new Dictionary<Object, Object>();
			GameObject copy;
			Host.defer++;
			try {
				copy = Copy(src, map);
				copy.name = src.name + "(Clone)";
				if (pos == null) { pos = src.transform.position; rot = src.transform.rotation; copy.transform.localScale = src.transform.lossyScale; }
				copy.transform.position = pos.Value; copy.transform.rotation = rot.Value;
				foreach (var pair in map) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			} finally { Host.defer--; }
			Host.Activate(copy);
			return (T)map[original];
		}

		static GameObject Copy (GameObject src, Dictionary<Object, Object> map) {
			var go = new GameObject(src.name, src.transform is RectTransform) { tag = src.tag, layer = src.layer };
			go.active = src.active;
			map[src] = go;
			Transform t = src.transform, n = go.transform;
			map[t] = n;
			n.localPosition = t.localPosition; n.localRotation = t.localRotation; n.localScale = t.localScale;
			foreach (var c in src.components) {
				if (c is Transform || c.destroyed) continue;
				var k = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)k).isOn = b.isOn;
				go.Attach(k);
				map[c] = k;
			}
			foreach (var ch in t.children.ToArray()) Copy(ch.gameObject, map).transform.SetParent(n, false);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		// the fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized]
		internal static FieldInfo[] Fields (Type type) {
			if (fieldCache.TryGetValue(type, out var f)) return f;
			var list = new List<FieldInfo>();
			for (Type t = type; t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((fi.IsPublic || fi.IsDefined(typeof(SerializeField))) && !fi.IsInitOnly && !fi.IsDefined(typeof(NonSerializedAttribute)) && Ser(fi.FieldType)) list.Add(fi);
			return fieldCache[type] = list.ToArray();
		}
		// types Unity serializes (a Dictionary, a delegate or an interface is not: the clone keeps its own initializer's value)
		static bool Ser (Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)
			|| (t.IsArray ? Ser(t.GetElementType()) : t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) && Ser(t.GetGenericArguments()[0]) : t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));

		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map) {
			foreach (var f in Fields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap (object v, Dictionary<Object, Object> map) {
			switch (v) {
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case Array a:
					var na = (Array)a.Clone();
					for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
					return na;
				case Events.UnityEventBase e: return e.Copy(map);
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in l) nl.Add(Remap(x, map));
					return nl;
			}
			// Any other reference, including an instance of a [Serializable] class, is passed on
			// as it is, so the clone and the original share that object and the Object references
			// inside it are not remapped; Unity's Instantiate gives the clone its own copy.
			return v;
		}

		public static void Destroy (Object obj) => Destroy(obj, 0);
		// at the end of the (next) frame, as Unity
		public static void Destroy (Object obj, float t) { if (!Dead(obj)) Host.doomed.Add((obj, Time.time + t)); }

		public static void DestroyImmediate (Object obj) {
			if (Dead(obj)) return;
			if (obj is GameObject go) go.Kill();
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component c) c.gameObject.Remove(c);
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType (Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T> () where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T> () where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		// components on active scene objects (not assets), as Unity
		public static Object[] FindObjectsOfType (Type type) {
			var r = new List<Object>();
			foreach (var go in Host.objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy) {
					if (type.IsInstanceOfType(go)) r.Add(go);
					foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
				}
			return r.ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool CompareTag (string tag) => gameObject.CompareTag(tag);
		public T GetComponent<T> () => gameObject.GetComponent<T>();
		public Component GetComponent (Type type) => gameObject.GetComponent(type);
		public T[] GetComponents<T> () => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T> (bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T> () => gameObject.GetComponentInParent<T>();
	}

	public class Behaviour : Component {
		[SerializeField] internal bool isOn = true;
		public bool enabled {
			get => isOn;
			set {
				if (isOn == value) return;
				isOn = value;
				if (this is MonoBehaviour b && !destroyed) { if (value) Host.Wake(b); else Host.Sleep(b); }
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	/// <summary>
	/// The header text, space height and range bounds are dropped here, whereas Unity keeps them in
	/// the public fields header, height, min and max.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute (float height = 8) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute (float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type[] types;
		public RequireComponent (Type type) { types = new[] { type }; }
		public RequireComponent (Type type, Type type2) { types = new[] { type, type2 }; }
	}
}
