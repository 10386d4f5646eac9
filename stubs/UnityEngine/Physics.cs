// Stand-in for UnityEngine's physics (Unity engine, not available here): Rigidbody integration, box colliders as world AABBs whose overlaps raise
// OnTriggerEnter/Exit and OnCollisionEnter/Exit (no collision response), and Physics.Raycast against them by layer mask (a ray starting inside or on a box does not hit it).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool isKinematic;

		public void AddForce(float x, float y, float z) {
			velocity += new Vector3(x, y, z) * (Time.fixedDeltaTime / mass);
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parentT) {
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class MeshCollider : Collider {
	}

	public struct ContactPoint {
		public Vector3 point { get; internal set; }
	}

	public class Collision {
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		internal Rigidbody body;

		public GameObject gameObject { get { return body != null ? body.gameObject : collider.gameObject; } }
	}

	public struct RaycastHit {
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	[Serializable]
	public struct LayerMask {
		[SerializeField] int mask;

		public int value { get { return mask; } set { mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { mask = intVal }; }
	}

	[Serializable]
	public struct Bounds {
		public Vector3 size;
	}

	public static class Physics {
		class Box {
			public Collider c;
			public Rigidbody rb;
			public Vector3 min, max;
		}

		class Pair {
			public Box a, b;
			public bool trigger;
		}

		static Dictionary<(int, int), Pair> touching = new Dictionary<(int, int), Pair>();

		internal static void Reset() {
			touching.Clear();
			colliders = null;
		}

		// The scene's box colliders, gathered once per fixed step for the rays cast in it.
		static List<BoxCollider> colliders;
		static float collidersTime;

		static List<BoxCollider> Colliders() {
			if (colliders == null || collidersTime != Time.fixedTime) {
				colliders = new List<BoxCollider>();
				// Only box colliders are gathered, so a ray never hits a MeshCollider here, unlike
				// in Unity.
				foreach (Component comp in Host.comps)
					if (comp is BoxCollider c) colliders.Add(c);
				collidersTime = Time.fixedTime;
			}
			return colliders;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.MaxValue;
			foreach (BoxCollider c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !Usable(c)) continue;
				Box b = Bounds(c);
				float near = 0f, far = maxDistance;
				if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far) || !Slab(origin.z, d.z, b.min.z, b.max.z, ref near, ref far)) continue;
				if (Inside(origin, b) || near < 1E-4f || near >= best) continue;
				best = near;
				hitInfo = new RaycastHit { collider = c, point = origin + d * near, distance = near };
			}
			return best != float.MaxValue;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far) {
			if (Math.Abs(d) < 1E-9f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
			near = Math.Max(near, t1);
			far = Math.Min(far, t2);
			return near <= far;
		}

		static bool Inside(Vector3 p, Box b) {
			return p.x > b.min.x && p.x < b.max.x && p.y > b.min.y && p.y < b.max.y && p.z > b.min.z && p.z < b.max.z;
		}

		static bool Usable(Collider c) {
			return c.enabled && Host.Alive(c);
		}

		// World AABB of the rotated, scaled box.
		static Box Bounds(BoxCollider c) {
			Transform t = c.transform;
			Vector3 h = c.size * 0.5f;
			Vector3 o = t.TransformPoint(c.center);
			Vector3 ax = t.TransformPoint(c.center + new Vector3(h.x, 0f, 0f)) - o;
			Vector3 ay = t.TransformPoint(c.center + new Vector3(0f, h.y, 0f)) - o;
			Vector3 az = t.TransformPoint(c.center + new Vector3(0f, 0f, h.z)) - o;
			Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			return new Box { c = c, min = o - e, max = o + e };
		}

		static bool Dynamic(Rigidbody rb) {
			return rb != null && !rb.isKinematic;
		}

		internal static void Step(float dt) {
			foreach (Component comp in Host.comps.ToArray())
				if (comp is Rigidbody rb && !rb.isKinematic && Host.Alive(rb)) {
					if (rb.drag > 0f) rb.velocity *= 1f / (1f + rb.drag * dt);
					rb.transform.position += rb.velocity * dt;
				}
			List<Box> boxes = new List<Box>();
			// Only usable box colliders take part, so a MeshCollider raises no trigger or
			// collision message here, unlike in Unity.
			foreach (Component comp in Host.comps)
				if (comp is BoxCollider c && Usable(c)) {
					Box b = Bounds(c);
					b.rb = c.attachedRigidbody;
					boxes.Add(b);
				}
			boxes.Sort((p, q) => p.min.z.CompareTo(q.min.z));
			var now = new Dictionary<(int, int), Pair>();
			for (int i = 0; i < boxes.Count; i++) {
				Box a = boxes[i];
				for (int j = i + 1; j < boxes.Count && boxes[j].min.z <= a.max.z; j++) {
					Box b = boxes[j];
					if (b.min.x > a.max.x || b.max.x < a.min.x || b.min.y > a.max.y || b.max.y < a.min.y) continue;
					if (a.rb != null && ReferenceEquals(a.rb, b.rb)) continue;
					bool trigger = a.c.isTrigger || b.c.isTrigger;
					if (trigger ? a.rb == null && b.rb == null : !Dynamic(a.rb) && !Dynamic(b.rb)) continue;
					Box x = a.c.id < b.c.id ? a : b, y = a.c.id < b.c.id ? b : a;
					now[(x.c.id, y.c.id)] = new Pair { a = x, b = y, trigger = trigger };
				}
			}
			var old = touching;
			touching = now;
			foreach (var kv in now)
				if (!old.ContainsKey(kv.Key)) Raise(kv.Value, true);
			foreach (var kv in old)
				if (!now.ContainsKey(kv.Key) && Usable(kv.Value.a.c) && Usable(kv.Value.b.c)) Raise(kv.Value, false);
		}

		static void Raise(Pair p, bool enter) {
			if (p.trigger) {
				string m = enter ? "OnTriggerEnter" : "OnTriggerExit";
				Tell(p.a, m, p.b.c);
				Tell(p.b, m, p.a.c);
			} else {
				string m = enter ? "OnCollisionEnter" : "OnCollisionExit";
				Box a = Bounds((BoxCollider)p.a.c), b = Bounds((BoxCollider)p.b.c);
				Vector3 lo = new Vector3(Math.Max(a.min.x, b.min.x), Math.Max(a.min.y, b.min.y), Math.Max(a.min.z, b.min.z));
				Vector3 hi = new Vector3(Math.Min(a.max.x, b.max.x), Math.Min(a.max.y, b.max.y), Math.Min(a.max.z, b.max.z));
				// Each collision reports a single contact at the centre of the two boxes' overlap,
				// where Unity reports the points at which the shapes actually touch.
				ContactPoint[] contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f } };
				Vector3 va = p.a.rb != null ? p.a.rb.velocity : Vector3.zero, vb = p.b.rb != null ? p.b.rb.velocity : Vector3.zero;
				Tell(p.a, m, new Collision { collider = p.b.c, body = p.b.rb, contacts = contacts, relativeVelocity = va - vb });
				Tell(p.b, m, new Collision { collider = p.a.c, body = p.a.rb, contacts = contacts, relativeVelocity = vb - va });
			}
		}

		// To the collider's object, and to its rigidbody's object when that is another (a parent).
		static void Tell(Box side, string message, object arg) {
			GameObject g = side.c.gameObject;
			Host.SendToObject(g, message, arg);
			if (side.rb != null && !ReferenceEquals(side.rb.gameObject, g)) Host.SendToObject(side.rb.gameObject, message, arg);
		}
	}
}
