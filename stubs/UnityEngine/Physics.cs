// Stand-in for the Unity engine's physics (UnityEngine): rigidbodies under gravity, box/sphere/mesh colliders
// as axis-aligned bounds, trigger and collision messages with a bounce, raycasts against collider bounds.
using System.Collections.Generic;

namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
		public float bounciness { get; set; }
	}

	public class Rigidbody : Component
	{
		internal Vector3 v;
		internal bool atRest;
		public Vector3 velocity { get { return v; } set { v = value; atRest = false; } }
		/// <summary>
		/// Kept but never applied, so bodies do not spin; Unity turns a rigidbody by its angular
		/// velocity each physics step.
		/// </summary>
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		/// <summary>
		/// Has no setter and is always true; in Unity scripts can switch gravity off per rigidbody.
		/// </summary>
		public bool useGravity { get; } = true;
		// Kinematic, or lying still on something.
		public bool IsSleeping() { return isKinematic || atRest; }
	}

	public class Collider : Component
	{
		PhysicMaterial mat;
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get { return mat ?? (mat = new PhysicMaterial(name + " (Instance)")); } set { mat = value; } }
		public Rigidbody attachedRigidbody
		{
			get {
				for (Transform t = transform; !ReferenceEquals(t, null); t = t.parentT) {
					Rigidbody r = t.go.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
		public Bounds bounds { get { return WorldBounds(); } }
		internal virtual Bounds WorldBounds() { return Box(Vector3.zero, Vector3.one); }
		internal virtual bool Sphere(out Vector3 center, out float radius) { center = Vector3.zero; radius = 0f; return false; }

		// World axis-aligned bounds of a local box, rotation and scale of the hierarchy included.
		internal Bounds Box(Vector3 center, Vector3 size)
		{
			Vector3 h = size * 0.5f, min = Vector3.zero, max = Vector3.zero;
			for (int i = 0; i < 8; i++) {
				Vector3 p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
				min = i == 0 ? p : Vector3.Min(min, p);
				max = i == 0 ? p : Vector3.Max(max, p);
			}
			var b = new Bounds();
			b.SetMinMax(min, max);
			return b;
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Physics.RayVs(this, ray, maxDistance, out hitInfo); }
	}

	public class BoxCollider : Collider
	{
		/// <summary>
		/// Has no setter and is always the zero vector, as is the center of SphereCollider and
		/// MeshCollider; in Unity scripts can set a collider's center.
		/// </summary>
		public Vector3 center { get; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds WorldBounds() { return Box(center, size); }
	}

	// Treated as a box (its mesh is not known here), sized like a BoxCollider.
	public class MeshCollider : Collider
	{
		public Vector3 center { get; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds WorldBounds() { return Box(center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; }
		public float radius { get; set; } = 0.5f;
		internal override bool Sphere(out Vector3 c, out float r)
		{
			Vector3 s = transform.lossyScale;
			c = transform.TransformPoint(center);
			r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return true;
		}
		internal override Bounds WorldBounds()
		{
			Sphere(out Vector3 c, out float r);
			return new Bounds(c, Vector3.one * (2f * r));
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		const float Skin = 0.01f;            // contact ends once the bodies are this far apart
		const float MaxSubstepMove = 0.02f;  // metres a body may move per substep (ball radius ~0.1)
		const float BounceThreshold = 2f;    // m/s; slower contacts don't bounce (Unity's default)

		static readonly HashSet<long> contacts = new HashSet<long>();
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			contacts.Clear();
		}

		static bool Usable(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }
		static bool Dynamic(Rigidbody r) { return !ReferenceEquals(r, null) && !r.isKinematic; }

		// ---- raycasts: the ray against each collider's world bounds; an origin inside a collider misses it ----

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Component c in StandIn.components) {
				if (!(c is Collider col) || !Usable(col) || (layerMask & (1 << col.gameObject.layer)) == 0) continue;
				if (RayVs(col, ray, maxDistance, out RaycastHit h) && (!found || h.distance < hitInfo.distance)) { hitInfo = h; found = true; }
			}
			return found;
		}

		internal static bool RayVs(Collider col, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			if (!Usable(col)) return false;
			Bounds b = col.bounds;
			Vector3 o = ray.origin, d = ray.direction, min = b.min, max = b.max;
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			for (int k = 0; k < 3; k++) {
				if (Mathf.Abs(d[k]) < 1e-9f) {
					if (o[k] < min[k] || o[k] > max[k]) return false;
					continue;
				}
				float t1 = (min[k] - o[k]) / d[k], t2 = (max[k] - o[k]) / d[k];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tNear) tNear = t1;
				if (t2 < tFar) tFar = t2;
			}
			if (tNear > tFar || tNear < 0f || tNear > maxDistance) return false;
			hit = new RaycastHit { distance = tNear, collider = col };
			return true;
		}

		// ---- one frame of simulation ----

		internal static void Simulate(float dt)
		{
			// Runs once per frame for that frame's whole dt, split into substeps by speed; Unity
			// advances physics on its own fixed timestep instead.
			if (dt <= 0f) return;
			var cols = new List<Collider>();
			var owners = new Dictionary<Collider, Rigidbody>();
			var bodies = new List<Rigidbody>();
			foreach (Component c in StandIn.components) {
				if (c is Collider col && Usable(col)) { cols.Add(col); owners[col] = col.attachedRigidbody; }
				if (c is Rigidbody r && !r.destroyed && r.gameObject.activeInHierarchy && !r.isKinematic) bodies.Add(r);
			}
			float move = 0f;
			foreach (Rigidbody r in bodies) move = Mathf.Max(move, (r.v.magnitude + (r.useGravity ? gravity.magnitude * dt : 0f)) * dt);
			int steps = Mathf.Clamp(Mathf.CeilToInt(move / MaxSubstepMove), 1, 2000);
			float h = dt / steps;
			var touched = new HashSet<Rigidbody>();
			for (int s = 0; s < steps; s++) {
				foreach (Rigidbody r in bodies) {
					if (r.destroyed || r.isKinematic || !r.gameObject.activeInHierarchy) continue;
					if (r.useGravity) r.v += gravity * h;
					r.transform.position += r.v * h;
				}
				Contacts(cols, owners, touched);
			}
			foreach (Rigidbody r in bodies) r.atRest = touched.Contains(r) && r.v.magnitude < 0.1f;
		}

		static void Contacts(List<Collider> cols, Dictionary<Collider, Rigidbody> owners, HashSet<Rigidbody> touched)
		{
			var seen = new HashSet<long>();
			for (int i = 0; i < cols.Count; i++) {
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = owners[a], rb = owners[b];
					if (ReferenceEquals(ra, rb)) continue;   // no rigidbody at all, or both parts of one body
					if (!Usable(a) || !Usable(b)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !Dynamic(ra) && !Dynamic(rb)) continue;
					long key = Key(a, b);
					seen.Add(key);
					float depth = Overlap(a, b, out Vector3 n);
					bool inContact = contacts.Contains(key);
					if (depth > 0f) {
						if (!inContact) contacts.Add(key);
						if (!trigger) {
							Resolve(a, ra, b, rb, n, depth, !inContact);
							if (Dynamic(ra)) touched.Add(ra);
							if (Dynamic(rb)) touched.Add(rb);
						}
						if (!inContact) Notify(a, ra, b, rb, trigger);
					} else if (inContact) {
						if (depth < -Skin) contacts.Remove(key);
						else if (!trigger) { if (Dynamic(ra)) touched.Add(ra); if (Dynamic(rb)) touched.Add(rb); }
					}
				}
			}
			contacts.RemoveWhere(k => !seen.Contains(k));
		}

		static long Key(Collider a, Collider b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) | y : (y << 32) | x;
		}

		// Penetration depth (negative: the gap) and the normal pointing from b towards a.
		static float Overlap(Collider a, Collider b, out Vector3 n)
		{
			bool sa = a.Sphere(out Vector3 ca, out float ra), sb = b.Sphere(out Vector3 cb, out float rb);
			if (sa && sb) {
				Vector3 d = ca - cb;
				float dist = d.magnitude;
				n = dist > 1e-6f ? d / dist : Vector3.up;
				return ra + rb - dist;
			}
			if (sa) return SphereBox(ca, ra, b.bounds, out n);
			if (sb) { float depth = SphereBox(cb, rb, a.bounds, out n); n = -n; return depth; }
			Bounds A = a.bounds, B = b.bounds;
			float best = float.PositiveInfinity;
			n = Vector3.up;
			for (int k = 0; k < 3; k++) {
				float o = Mathf.Min(A.max[k], B.max[k]) - Mathf.Max(A.min[k], B.min[k]);
				if (o < best) {
					best = o;
					n = Vector3.zero;
					n[k] = A.center[k] >= B.center[k] ? 1f : -1f;
				}
			}
			return best;
		}

		// Normal from the box towards the sphere.
		static float SphereBox(Vector3 c, float r, Bounds box, out Vector3 n)
		{
			Vector3 closest = box.ClosestPoint(c), d = c - closest;
			float dist = d.magnitude;
			if (dist > 1e-6f) { n = d / dist; return r - dist; }
			float best = float.PositiveInfinity;
			n = Vector3.up;
			for (int k = 0; k < 3; k++) {
				float down = c[k] - box.min[k], up = box.max[k] - c[k];
				if (down < best) { best = down; n = Vector3.zero; n[k] = -1f; }
				if (up < best) { best = up; n = Vector3.zero; n[k] = 1f; }
			}
			return r + best;
		}

		// Pushes the moving body (or both) out of the overlap and takes away the approaching velocity along the
		// normal; on a fresh contact the mover bounces back with its collider's bounciness.
		static void Resolve(Collider a, Rigidbody ra, Collider b, Rigidbody rb, Vector3 n, float depth, bool fresh)
		{
			bool da = Dynamic(ra), db = Dynamic(rb);
			float share = da && db ? 0.5f : 1f;
			if (da) ra.transform.position += n * (depth * share);
			if (db) rb.transform.position -= n * (depth * share);
			Vector3 rel = (da ? ra.v : Vector3.zero) - (db ? rb.v : Vector3.zero);
			float vn = Vector3.Dot(rel, n);
			if (vn >= 0f) return;
			float e = 0f;
			// Takes the larger bounciness of the moving colliders only, so a static collider's
			// material never adds bounce; Unity's default combine averages the bounciness of both
			// materials.
			if (fresh && -vn > BounceThreshold) e = Mathf.Max(da ? a.material.bounciness : 0f, db ? b.material.bounciness : 0f);
			Vector3 dv = n * (-(1f + e) * vn * share);
			if (da) ra.v += dv;
			if (db) rb.v -= dv;
		}

		// Collision or trigger messages to the behaviours of both objects (and of their rigidbodies' objects).
		static void Notify(Collider a, Rigidbody ra, Collider b, Rigidbody rb, bool trigger)
		{
			object forA = trigger ? b : (object)new Collision { collider = b };
			object forB = trigger ? a : (object)new Collision { collider = a };
			// Only the Enter messages are sent; Unity also sends the Stay and Exit forms of both
			// the collision and the trigger messages.
			string msg = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
			Deliver(a.gameObject, ra, msg, forA);
			Deliver(b.gameObject, rb, msg, forB);
		}

		static void Deliver(GameObject g, Rigidbody r, string msg, object arg)
		{
			Send(g, msg, arg);
			if (!ReferenceEquals(r, null) && !ReferenceEquals(r.gameObject, g)) Send(r.gameObject, msg, arg);
		}

		static void Send(GameObject g, string msg, object arg)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour m && !m.destroyed) StandIn.Call(m, msg, arg, true);
		}
	}
}
