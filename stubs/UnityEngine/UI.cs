// Stand-in for Unity (UnityEngine.UI, UnityEngine.Events): UI components without drawing, UnityEvent
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);
	public delegate void UnityAction<T0, T1> (T0 arg0, T1 arg1);

	public abstract class UnityEventBase {
		internal List<Delegate> calls = new List<Delegate>();
		// a copy for Instantiate: listeners on objects of the cloned hierarchy are bound to their copies
		internal UnityEventBase Copy (Dictionary<Object, Object> map) {
			var e = (UnityEventBase)Activator.CreateInstance(GetType());
			foreach (var d in calls)
				e.calls.Add(d.Target is Object o && map.TryGetValue(o, out var n) ? Delegate.CreateDelegate(d.GetType(), n, d.Method) : d);
			return e;
		}
	}

	/// <summary>
	/// Only runtime listeners added with AddListener exist here. Unity's UnityEvent also offers
	/// RemoveListener, RemoveAllListeners and persistent listeners set in the Inspector.
	/// </summary>
	public class UnityEvent : UnityEventBase {
		public void AddListener (UnityAction call) => calls.Add(call);
		public void Invoke () { foreach (UnityAction a in calls.ToArray()) a(); }
	}

	public class UnityEvent<T0> : UnityEventBase {
		public void AddListener (UnityAction<T0> call) => calls.Add(call);
		public void Invoke (T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.UI {
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic {
		public string text = "";
	}

	public class Image : MaskableGraphic {
		public enum OriginHorizontal { Left, Right }
		public Sprite sprite;
		public int fillOrigin;
		[SerializeField] float fill = 1;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}

	[RequireComponent(typeof(RectTransform))]
	public class Selectable : MonoBehaviour {
		public bool interactable = true;
	}

	public class Button : Selectable {
		public UnityEvent onClick = new UnityEvent();
	}

	public class InputField : Selectable {
		public string text = "";
		public UnityEvent<string> onEndEdit = new UnityEvent<string>();
	}
}
