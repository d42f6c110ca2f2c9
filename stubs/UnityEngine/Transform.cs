// Stand-in for Unity (UnityEngine): Transform and RectTransform (hierarchy, local and world TRS)
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Transform up_;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;

		internal void Take (Transform old) {
			lp = old.lp; lr = old.lr; ls = old.ls; up_ = old.up_; children = old.children;
			if (up_ != null) up_.children[up_.children.IndexOf(old)] = this;
			foreach (var c in children) c.up_ = this;
		}

		public Transform parent { get => up_; set => SetParent(value, true); }
		public Transform root => up_ == null ? this : up_.root;
		public int childCount => children.Count;
		public Transform GetChild (int index) => children[index];
		public void SetParent (Transform p) => SetParent(p, true);
		public void SetParent (Transform p, bool worldPositionStays) => SetParent(p, worldPositionStays, true);
		internal void SetParent (Transform p, bool stays, bool notify) {
			if (p == null) p = null;
			if (p == up_) return;
			for (var a = p; a != null; a = a.up_) if (a == this) { Debug.LogError("Cannot parent a transform to its own child."); return; }
			Vector3 wp = position, wsc = lossyScale;
			Quaternion wr = rotation;
			bool was = gameObject.activeInHierarchy;
			up_?.children.Remove(this);
			up_ = p;
			p?.children.Add(this);
			if (stays) { position = wp; rotation = wr; ls = p == null ? wsc : Div(wsc, p.lossyScale); }
			if (!notify) return;
			bool now = gameObject.activeInHierarchy;
			if (was && !now) Host.Deactivate(gameObject);
			else if (!was && now) Host.Activate(gameObject);
		}

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		/// <summary>
		/// This lossyScale is the plain per-axis product of the parents' local scales. Unity
		/// derives it from the world matrix, which folds in rotation, so the two differ under
		/// rotated parents with uneven scale.
		/// </summary>
		public Vector3 lossyScale => up_ == null ? ls : Vector3.Scale(up_.lossyScale, ls);
		public Vector3 position {
			get => up_ == null ? lp : up_.TransformPoint(lp);
			set => lp = up_ == null ? value : up_.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get => up_ == null ? lr : up_.rotation * lr;
			set => lr = up_ == null ? value : Quaternion.Inverse(up_.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public void Rotate (Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
		public void Rotate (float x, float y, float z) => Rotate(new Vector3(x, y, z));

		public Vector3 TransformPoint (Vector3 p) {
			p = lp + lr * Vector3.Scale(ls, p);
			return up_ == null ? p : up_.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint (Vector3 p) {
			if (up_ != null) p = up_.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(lr) * (p - lp), ls);
		}
		public Vector3 InverseTransformDirection (Vector3 d) => Quaternion.Inverse(rotation) * d;
		static Vector3 Div (Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
	}

	// anchors and pivot are taken as centred: anchoredPosition is localPosition's x and y, rect is sizeDelta around the pivot
	public class RectTransform : Transform {
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 anchoredPosition { get => lp; set => lp = new Vector3(value.x, value.y, lp.z); }
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
	}
}
