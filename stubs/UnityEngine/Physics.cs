// Stand-in for Unity (UnityEngine): plain physics, colliders as world axis-aligned boxes, rigidbodies, CharacterController
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Collider : Component {
		static int ids;
		internal readonly int id = ++ids;
		public bool enabled = true;
		public bool isTrigger;
		internal bool Live => enabled && !destroyed && !gameObject.asset && gameObject.activeInHierarchy;
		internal virtual void Box (out Vector3 lo, out Vector3 hi) { lo = hi = transform.position; }
	}

	/// <summary>
	/// Unity collides with the turned box itself, but here every query and contact uses the box's
	/// world axis-aligned bounds, which grow when the box is turned.
	/// </summary>
	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		// the world bounds of the turned and scaled box
		internal override void Box (out Vector3 lo, out Vector3 hi) {
			lo = Vector3.one * float.MaxValue; hi = -lo;
			for (int i = 0; i < 8; i++) {
				Vector3 p = transform.TransformPoint(center + Vector3.Scale(size / 2, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
				for (int a = 0; a < 3; a++) { lo[a] = Math.Min(lo[a], p[a]); hi[a] = Math.Max(hi[a], p[a]); }
			}
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
		public Transform transform => collider?.transform;
	}

	public class ControllerColliderHit {
		public Collider collider;
		public Vector3 point;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	// a box: radius across, height up (never less than two radii), not turned with the object
	public class CharacterController : Collider {
		public float height = 2, radius = 0.5f;
		public Vector3 center;
		public bool isGrounded { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }
		public Vector3 velocity { get; private set; }

		internal override void Box (out Vector3 lo, out Vector3 hi) {
			Vector3 s = transform.lossyScale, c = transform.TransformPoint(center);
			float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
			Vector3 e = new Vector3(r, Math.Max(height * Math.Abs(s.y) / 2, r), r);
			lo = c - e; hi = c + e;
		}

		// moves one axis at a time (y, x, z), stopping at the faces of solid colliders (pushed back out of one it sinks into,
		// on the side where its centre is); standing on one counts as grounded, also when not moving
		public CollisionFlags Move (Vector3 motion) {
			// Unlike Unity's controller, there is no stepOffset, slopeLimit or skinWidth here, so
			// it never climbs onto a low ledge and simply stops at each face.
			if (!Live) return CollisionFlags.None;
			Box(out var lo, out var hi);
			Vector3 start = transform.position, moved = Vector3.zero;
			var flags = CollisionFlags.None;
			var hits = new List<ControllerColliderHit>();
			var solid = Physics.Solid(this);
			foreach (int a in new[] { 1, 0, 2 }) {
				float m = motion[a];
				Collider hit = null;
				foreach (var o in solid) {
					o.Box(out var ol, out var oh);
					if (!Physics.Across(lo, hi, ol, oh, a)) continue;
					if (motion[a] > 0) { if (lo[a] + hi[a] <= 2 * ol[a] && hi[a] + m >= ol[a] - Physics.Eps) { m = ol[a] - hi[a]; hit = o; } }
					else if (lo[a] + hi[a] >= 2 * oh[a] && lo[a] + m <= oh[a] + Physics.Eps) { m = oh[a] - lo[a]; hit = o; }
				}
				lo[a] += m; hi[a] += m; moved[a] = m;
				if (hit == null || (motion[a] == 0 && a != 1)) continue;
				var f = a != 1 ? CollisionFlags.Sides : motion.y > 0 ? CollisionFlags.Above : CollisionFlags.Below;
				flags |= f;
				if (motion[a] == 0) continue;
				hit.Box(out var hl, out var hh);
				Vector3 p = (lo + hi) / 2;
				p[a] = motion[a] > 0 ? hi[a] : lo[a];
				for (int b = 0; b < 3; b++) if (b != a) p[b] = Mathf.Clamp(p[b], hl[b], hh[b]);
				hits.Add(new ControllerColliderHit { collider = hit, point = p });
			}
			transform.position = start + moved;
			collisionFlags = flags;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			velocity = Time.deltaTime > 0 ? moved / Time.deltaTime : Vector3.zero;
			foreach (var h in hits) gameObject.SendMessage("OnControllerColliderHit", h);
			return flags;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic;
		internal Vector3 force, torque, moved;
		internal Vector3? target;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public void MovePosition (Vector3 position) => target = position;
		public void AddForce (Vector3 f, ForceMode mode = ForceMode.Force) => Add(ref velocity, ref force, f, mode);
		public void AddTorque (Vector3 t, ForceMode mode = ForceMode.Force) => Add(ref angularVelocity, ref torque, t, mode);
		/// <summary>
		/// Unity divides Force and Impulse by the body's mass, but this stub has no mass, so Force
		/// acts as Acceleration and Impulse acts as VelocityChange.
		/// </summary>
		void Add (ref Vector3 v, ref Vector3 acc, Vector3 f, ForceMode mode) {
			if (isKinematic) return;
			if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange) v += f; else acc += f;
		}
	}

	public static class Physics {
		internal const float Eps = 1e-4f;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static List<Collider> colliders = new List<Collider>();
		internal static List<Rigidbody> bodies = new List<Rigidbody>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Live => colliders.Where(c => c.Live);
		// the solid colliders outside the controller's own object and children
		internal static List<Collider> Solid (Collider self) => Live.Where(c => !c.isTrigger && !Under(c.transform, self.transform)).ToList();
		static bool Under (Transform t, Transform top) { for (; t != null; t = t.parent) if (t == top) return true; return false; }
		/// <summary>
		/// Unity's raycasts and sphere casts hit triggers by default (queriesHitTriggers), but here
		/// they never do.
		/// </summary>
		static bool Mask (Collider c, int mask) => (mask & 1 << c.gameObject.layer) != 0 && !c.isTrigger;
		// overlap (beyond Eps) on the two axes other than a
		internal static bool Across (Vector3 lo, Vector3 hi, Vector3 ol, Vector3 oh, int a) {
			for (int b = 0; b < 3; b++) if (b != a && (lo[b] >= oh[b] - Eps || hi[b] <= ol[b] + Eps)) return false;
			return true;
		}

		// entry distance of a ray into a box; t < 0 when the origin is inside
		static bool Slab (Vector3 o, Vector3 d, Vector3 lo, Vector3 hi, out float t) {
			float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
			t = 0;
			for (int a = 0; a < 3; a++) {
				if (Math.Abs(d[a]) < 1e-9f) { if (o[a] < lo[a] || o[a] > hi[a]) return false; continue; }
				float n = (lo[a] - o[a]) / d[a], f = (hi[a] - o[a]) / d[a];
				if (n > f) (n, f) = (f, n);
				if (n > t0) t0 = n;
				t1 = Math.Min(t1, f);
			}
			t = t0;
			return t0 <= t1 && t1 >= 0;
		}

		// nearest hit; colliders that hold the origin are not hit, as in Unity
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5) {
			hitInfo = default;
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return false;
			float best = maxDistance;
			foreach (var c in Live.Where(c => Mask(c, layerMask)).ToList()) {
				c.Box(out var lo, out var hi);
				if (!Slab(origin, d, lo, hi, out float t) || t < 0 || t > best) continue;
				best = t;
				hitInfo = new RaycastHit { point = origin + d * t, collider = c };
			}
			return hitInfo.collider != null;
		}
		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -5) => Raycast(origin, direction, out _, maxDistance, layerMask);
		public static bool Linecast (Vector3 start, Vector3 end, int layerMask = -5) => Raycast(start, end - start, out _, (end - start).magnitude, layerMask);

		// the colliders the sphere overlaps where it is (no sweep: the game casts with distance 0)
		public static RaycastHit[] SphereCastAll (Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) {
			var r = new List<RaycastHit>();
			foreach (var c in Live.Where(c => Mask(c, layerMask)).ToList()) {
				c.Box(out var lo, out var hi);
				Vector3 p = new Vector3(Mathf.Clamp(origin.x, lo.x, hi.x), Mathf.Clamp(origin.y, lo.y, hi.y), Mathf.Clamp(origin.z, lo.z, hi.z));
				if ((p - origin).magnitude <= radius) r.Add(new RaycastHit { point = p, collider = c });
			}
			return r.ToArray();
		}

		// the fixed step: bodies move, then OnTriggerEnter to both sides for each new overlap of a rigidbody's
		// collider with any collider (trigger or not), or of a CharacterController with a trigger; a body's path is swept
		internal static void Step (float dt) {
			foreach (var b in bodies.ToList()) {
				if (b.destroyed || b.gameObject.asset || !b.gameObject.activeInHierarchy) continue;
				Vector3 from = b.position;
				if (!b.isKinematic) {
					b.velocity += (b.useGravity ? gravity : Vector3.zero) * dt + b.force * dt;
					b.angularVelocity += b.torque * dt;
					float w = b.angularVelocity.magnitude;
					if (w > 0) b.transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, b.angularVelocity) * b.transform.rotation;
				}
				b.force = b.torque = Vector3.zero;
				// Unlike Unity, bodies get no collision response and move straight through solid
				// colliders.
				if (b.target != null || !b.isKinematic) b.position = b.target ?? from + b.velocity * dt;
				b.target = null;
				b.moved = b.position - from;
			}
			var all = Live.ToList();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var m in all) {
				var body = m.GetComponentInParent<Rigidbody>();
				if (body == null && !(m is CharacterController)) continue;
				Vector3 shift = body?.moved ?? Vector3.zero;
				m.Box(out var lo, out var hi);
				Vector3 e = (hi - lo) / 2 - Vector3.one * Eps, c = (hi + lo) / 2 - shift;
				foreach (var o in all) {
					if (o == m || body != null && o.GetComponentInParent<Rigidbody>() == body) continue;
					if (!m.isTrigger && !o.isTrigger && body == null) continue;   // a CharacterController only meets triggers
					o.Box(out var ol, out var oh);
					if (Slab(c, shift, ol - e, oh + e, out float t) && t <= 1) now.Add(m.id < o.id ? (m, o) : (o, m));
				}
			}
			// Unity sends OnCollisionEnter, not OnTriggerEnter, when neither collider is a
			// trigger, and it also sends OnTriggerStay and OnTriggerExit, which this stub never
			// sends.
			foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) {
				if (!p.Item1.Live || !p.Item2.Live) continue;
				p.Item1.gameObject.SendMessage("OnTriggerEnter", p.Item2);
				p.Item2.gameObject.SendMessage("OnTriggerEnter", p.Item1);
			}
			touching = now;
		}
	}
}
