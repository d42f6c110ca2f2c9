// Stand-in for Unity (UnityEngine): GameObject (components, activation, tags, lookups)
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep, asset;
		public Transform transform { get; private set; }
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
		/// defined in the Tag Manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject () : this("New Game Object") { }
		public GameObject (string name) : this(name, false) { }
		internal GameObject (string name, bool rect) {
			this.name = name;
			Attach(rect ? new RectTransform() : new Transform());
			if (Host.assetMode) asset = true;
			else { Host.objects.Add(this); Host.building?.Add(this); }
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool CompareTag (string t) => tag == t;

		public void SetActive (bool value) {
			if (active == value || destroyed) return;
			bool was = activeInHierarchy;
			active = value;
			if (was && !activeInHierarchy) Host.Deactivate(this);
			else if (!was && activeInHierarchy) Host.Activate(this);
		}

		internal void Attach (Component c) {
			c.gameObject = this;
			if (c is Transform t) {
				if (transform != null) { t.Take(transform); transform.destroyed = true; components[0] = t; } else components.Add(t);
				transform = t;
			} else components.Add(c);
			if (asset) return;
			if (c is MonoBehaviour b) Host.behaviours.Add(b);
			if (c is Collider k) Physics.colliders.Add(k);
			if (c is Rigidbody r) Physics.bodies.Add(r);
		}

		public T AddComponent<T> () where T : Component => (T)AddComponent(typeof(T));
		static readonly HashSet<Type> adding = new HashSet<Type>();
		public Component AddComponent (Type type) {
			if (type == typeof(Transform)) return transform;
			adding.Add(type); // required types may require each other
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in r.types)
					if (GetComponent(req) == null && !adding.Contains(req)) AddComponent(req == typeof(Collider) ? typeof(BoxCollider) : req);
			adding.Remove(type);
			if (type == typeof(RectTransform) && transform is RectTransform) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour b && activeInHierarchy && Host.defer == 0 && !asset) Host.Wake(b);
			return c;
		}

		internal void Remove (Component c) {
			if (c is MonoBehaviour b) Host.Sleep(b, true);
			c.destroyed = true;
			components.Remove(c);
		}

		// destroys this object and its children (OnDisable, then OnDestroy where Awake ran)
		internal void Kill () {
			if (destroyed) return;
			if (activeInHierarchy) Host.Deactivate(this);
			foreach (var ch in transform.children.ToArray()) ch.gameObject.Kill();
			foreach (var c in components.ToArray()) { if (c is MonoBehaviour b) Host.Sleep(b, true); c.destroyed = true; }
			destroyed = true;
			transform.SetParent(null, false, false);
			Host.objects.Remove(this);
		}

		public T GetComponent<T> () => (T)(object)GetComponent(typeof(T));
		public Component GetComponent (Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T[] GetComponents<T> () => components.Where(c => !c.destroyed).OfType<T>().ToArray();

		IEnumerable<GameObject> Tree (bool inactive) {
			if (!inactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var ch in transform.children.ToArray()) foreach (var g in ch.gameObject.Tree(inactive)) yield return g;
		}
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		public T GetComponentInChildren<T> (bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T GetComponentInParent<T> () {
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(typeof(T)) is Component c) return (T)(object)c;
			return default;
		}

		public void SendMessage (string method, object value = null) {
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) Host.Call(b, method, value == null ? new object[0] : new[] { value });
		}

		static IEnumerable<GameObject> Live => Host.objects.ToArray().Where(g => !g.destroyed && g.activeInHierarchy);
		/// <summary>
		/// A tag that is not defined gives null here, and an empty array below, unlike Unity, which
		/// throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) => Live.FirstOrDefault(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag (string tag) => Live.Where(g => g.tag == tag).ToArray();
	}
}
