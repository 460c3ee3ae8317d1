// Stand-in for the Unity engine, written for this project: plain axis-aligned physics. Bodies move by
// their velocity, are pushed out of solid colliders, and trigger and collision messages are sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, VelocityChange }

	public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

	public class PhysicMaterial : Object { }

	public class Rigidbody : Component
	{
		// Bodies keep an upright box, so angular velocity is held but turns nothing.
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, angularDrag = 0.05f;
		public bool useGravity = true, freezeRotation;
		public RigidbodyConstraints constraints;
		Vector3 force;

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce (Vector3 f) { AddForce (f, ForceMode.Force); }
		public void AddForce (Vector3 f, ForceMode mode)
		{
			if (mode == ForceMode.VelocityChange) velocity += f;
			else force += f;
		}

		internal void Integrate (float dt)
		{
			if (useGravity) velocity += Physics.gravity * dt;
			velocity += force / mass * dt;
			force = Vector3.zero;
			transform.position += velocity * dt;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger, enabled = true;
		public PhysicMaterial material;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody> ()) return t.GetComponent<Rigidbody> ();
				return null;
			}
		}

		internal virtual Vector3 extent { get { return Vector3.one; } }

		// World bounds: the box of its size, scaled and turned with the object.
		internal void Bounds (out Vector3 min, out Vector3 max)
		{
			Vector3 e = Vector3.Scale (extent, transform.lossyScale) * 0.5f, h = Vector3.zero;
			Quaternion q = transform.rotation;
			foreach (Vector3 axis in new[] { new Vector3 (e.x, 0, 0), new Vector3 (0, e.y, 0), new Vector3 (0, 0, e.z) }) {
				Vector3 a = q * axis;
				h += new Vector3 (Math.Abs (a.x), Math.Abs (a.y), Math.Abs (a.z));
			}
			min = transform.position - h;
			max = transform.position + h;
		}

		internal bool Active { get { return enabled && !destroyed && gameObject.inScene && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 extent { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		/// <summary>
		/// The sphere is handled as the cube around it, so its corners touch and push things that
		/// Unity's round sphere collider would miss.
		/// </summary>
		internal override Vector3 extent { get { return Vector3.one * 2 * radius; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2f;
		/// <summary>
		/// The capsule is handled as its bounding box, with square corners, unlike Unity's rounded
		/// capsule.
		/// </summary>
		internal override Vector3 extent { get { return new Vector3 (2 * radius, Math.Max (height, 2 * radius), 2 * radius); } }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> (), overlapping = new HashSet<(Collider, Collider)> ();

		static List<Collider> All () { return Engine.objects.SelectMany (g => g.components.OfType<Collider> ()).Where (c => c.Active).ToList (); }

		// Overlap of the two boxes on each axis; all three above -skin means they touch.
		static Vector3 Overlap (Collider a, Collider b)
		{
			a.Bounds (out Vector3 amin, out Vector3 amax);
			b.Bounds (out Vector3 bmin, out Vector3 bmax);
			return new Vector3 (Math.Min (amax.x, bmax.x) - Math.Max (amin.x, bmin.x), Math.Min (amax.y, bmax.y) - Math.Max (amin.y, bmin.y), Math.Min (amax.z, bmax.z) - Math.Max (amin.z, bmin.z));
		}

		static bool Touch (Vector3 o, float skin) { return o.x > -skin && o.y > -skin && o.z > -skin; }

		// The shortest way out of b for a, as a unit axis pointing from b to a, and its depth.
		static Vector3 Normal (Collider a, Collider b, Vector3 o, out float depth)
		{
			Vector3 d = a.transform.position - b.transform.position;
			if (o.x <= o.y && o.x <= o.z) { depth = o.x; return new Vector3 (Math.Sign (d.x) >= 0 ? 1 : -1, 0, 0); }
			if (o.y <= o.z) { depth = o.y; return new Vector3 (0, Math.Sign (d.y) >= 0 ? 1 : -1, 0); }
			depth = o.z;
			return new Vector3 (0, 0, Math.Sign (d.z) >= 0 ? 1 : -1);
		}

		internal static void Step (float dt)
		{
			List<Rigidbody> bodies = Engine.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<Rigidbody> ()).ToList ();
			foreach (Rigidbody b in bodies) b.Integrate (dt);
			List<Collider> all = All ();
			List<Collider> solid = all.Where (c => !c.isTrigger).ToList ();
			var before = bodies.ToDictionary (b => b, b => b.velocity);
			// A body overlapping a solid collider is pushed out and loses its velocity into it.
			foreach (Collider c in solid.Where (c => c.attachedRigidbody != null)) {
				Rigidbody rb = c.attachedRigidbody;
				foreach (Collider o in solid.Where (o => o.attachedRigidbody != rb)) {
					Vector3 overlap = Overlap (c, o);
					if (!Touch (overlap, 0)) continue;
					Vector3 n = Normal (c, o, overlap, out float depth);
					// Two bodies share the push by mass, so a heavy one shoves a light one.
					Rigidbody other = o.attachedRigidbody;
					float share = other == null ? 1 : other.mass / (rb.mass + other.mass);
					rb.transform.position += n * depth * share;
					if (other != null) other.transform.position -= n * depth * (1 - share);
					float into = Vector3.Dot (rb.velocity, n);
					if (into < 0) rb.velocity -= n * into;
				}
			}
			var nowTouching = new HashSet<(Collider, Collider)> ();
			var nowOverlapping = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all [i], b = all [j];
					Rigidbody ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
					if ((ra == null && rbb == null) || ra == rbb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (Touch (Overlap (a, b), trigger ? 0 : 0.01f)) (trigger ? nowOverlapping : nowTouching).Add ((a, b));
				}
			}
			foreach (var p in nowOverlapping) Trigger (p, overlapping.Contains (p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var p in overlapping.Where (p => !nowOverlapping.Contains (p) && p.Item1.Active && p.Item2.Active)) Trigger (p, "OnTriggerExit");
			foreach (var p in nowTouching) Collide (p, touching.Contains (p) ? "OnCollisionStay" : "OnCollisionEnter", before);
			foreach (var p in touching.Where (p => !nowTouching.Contains (p) && p.Item1.Active && p.Item2.Active)) Collide (p, "OnCollisionExit", before);
			overlapping = nowOverlapping;
			touching = nowTouching;
		}

		static void Trigger ((Collider a, Collider b) p, string message)
		{
			Engine.SendAll (p.a.gameObject, message, p.b);
			Engine.SendAll (p.b.gameObject, message, p.a);
		}

		static void Collide ((Collider a, Collider b) p, string message, Dictionary<Rigidbody, Vector3> before)
		{
			Vector3 o = Overlap (p.a, p.b);
			Vector3 n = Normal (p.a, p.b, o, out float depth);
			p.a.Bounds (out Vector3 amin, out Vector3 amax);
			p.b.Bounds (out Vector3 bmin, out Vector3 bmax);
			Vector3 point = (new Vector3 (Math.Max (amin.x, bmin.x), Math.Max (amin.y, bmin.y), Math.Max (amin.z, bmin.z)) + new Vector3 (Math.Min (amax.x, bmax.x), Math.Min (amax.y, bmax.y), Math.Min (amax.z, bmax.z))) * 0.5f;
			Vector3 va = p.a.attachedRigidbody != null && before.ContainsKey (p.a.attachedRigidbody) ? before [p.a.attachedRigidbody] : Vector3.zero;
			Vector3 vb = p.b.attachedRigidbody != null && before.ContainsKey (p.b.attachedRigidbody) ? before [p.b.attachedRigidbody] : Vector3.zero;
			Engine.SendAll (p.a.gameObject, message, new Collision { collider = p.b, relativeVelocity = va - vb, contacts = new[] { new ContactPoint { point = point, normal = n } } });
			Engine.SendAll (p.b.gameObject, message, new Collision { collider = p.a, relativeVelocity = vb - va, contacts = new[] { new ContactPoint { point = point, normal = -n } } });
		}

		// Solid colliders only; one that holds the start (grown by the radius) is not hit.
		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance)
		{
			// By default Unity's Raycast also reports trigger colliders, but this stub skips them
			// and casts a sphere of radius zero against each box.
			return SphereCast (origin, 0, direction, out RaycastHit hit, maxDistance);
		}

		public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit ();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in All ().Where (c => !c.isTrigger)) {
				c.Bounds (out Vector3 min, out Vector3 max);
				float enter = 0, exit = float.MaxValue;
				bool inside = true;
				for (int k = 0; k < 3; k++) {
					float o = origin [k], v = d [k], lo = min [k] - radius, hi = max [k] + radius;
					inside &= o > lo && o < hi;
					if (Math.Abs (v) < 1e-7f) {
						if (o < lo || o > hi) exit = -1;
						continue;
					}
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					enter = Math.Max (enter, Math.Min (t1, t2));
					exit = Math.Min (exit, Math.Max (t1, t2));
				}
				if (!inside && enter < exit && enter <= best) {
					best = enter;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius)
		{
			return All ().Where (c => {
				c.Bounds (out Vector3 min, out Vector3 max);
				Vector3 nearest = new Vector3 (Mathf.Clamp (position.x, min.x, max.x), Mathf.Clamp (position.y, min.y, max.y), Mathf.Clamp (position.z, min.z, max.z));
				return Vector3.Distance (nearest, position) <= radius;
			}).ToArray ();
		}
	}
}
