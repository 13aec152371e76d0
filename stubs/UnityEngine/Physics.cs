// Stand-in for Unity's physics (Rigidbody, colliders as world-aligned boxes, trigger/collision messages, raycasts, layers): plain, for this game's code to run; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		[NonSerialized] internal Vector3 force, torque;

		public void AddForce(Vector3 f) { force += f; }
		public void AddForce(float x, float y, float z) { force += new Vector3(x, y, z); }
		public void AddRelativeForce(Vector3 f) { force += transform.rotation * f; }
		public void AddTorque(Vector3 t) { torque += t; }
		public void AddTorque(float x, float y, float z) { torque += new Vector3(x, y, z); }
		public void AddRelativeTorque(Vector3 t) { torque += transform.rotation * t; }
		public void Sleep() { velocity = angularVelocity = Vector3.zero; force = torque = Vector3.zero; }
		public void WakeUp() { }

		internal bool Frozen(int axis) { return ((int)constraints & (2 << axis)) != 0; }
		internal bool FrozenRot(int axis) { return ((int)constraints & (16 << axis)) != 0; }

		// One fixed step: forces (force / mass * dt), gravity, then the move.
		internal void Step(float dt)
		{
			Vector3 f = force, t = torque;
			force = torque = Vector3.zero;
			if (isKinematic) return;
			float m = mass > 0 ? mass : 1;
			velocity += f / m * dt;
			// Torque is divided by the mass here, unlike Unity, where torque acts through the
			// body's inertia tensor.
			angularVelocity += t / m * dt;
			// Gravity acts on every non-kinematic body here, unlike Unity, where a body with
			// useGravity off feels none; this stub has no such setting.
			velocity.y += Physics.gravity.y * dt;
			for (int i = 0; i < 3; i++)
			{
				if (Frozen(i)) velocity[i] = 0;
				if (FrozenRot(i)) angularVelocity[i] = 0;
			}
			transform.position += velocity * dt;
			if (angularVelocity.sqrMagnitude > 0)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f, staticFriction = 0.6f;
	}

	public class Collider : Component
	{
		public bool isTrigger;
		internal bool enabled = true;
		public PhysicMaterial sharedMaterial;
		public PhysicMaterial material
		{
			// When a shared material is already set, the getter returns that same object, unlike
			// Unity, which gives the collider its own copy on first access.
			get { if (sharedMaterial == null) { sharedMaterial = new PhysicMaterial(); sharedMaterial.name = "Default (Instance)"; } return sharedMaterial; }
			set { sharedMaterial = value; }
		}
	}
	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { }
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}
	public class BoxCollider2D : Collider2D { }

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		internal Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"2D SPRITES", "AttackAndAttackCollider", "Ball", "Ball Player Override", "Goalie", "Goalie Box", "GoaliePlayerCollider", "Ignore",
			"NPC", "No Walls No Players", "Player", "Player Ball Override Ignore", "Player No Ball", "Wall", "Walls Only" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public static class Physics
	{
		internal static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~4;
		// touching pairs after the last step: true for a trigger pair
		internal static readonly Dictionary<KeyValuePair<Component, Component>, bool> contacts = new Dictionary<KeyValuePair<Component, Component>, bool>(PairComparer.Instance);

		sealed class PairComparer : IEqualityComparer<KeyValuePair<Component, Component>>
		{
			internal static readonly PairComparer Instance = new PairComparer();
			public bool Equals(KeyValuePair<Component, Component> x, KeyValuePair<Component, Component> y) { return ReferenceEquals(x.Key, y.Key) && ReferenceEquals(x.Value, y.Value); }
			public int GetHashCode(KeyValuePair<Component, Component> p) { return p.Key.GetHashCode() * 31 + p.Value.GetHashCode(); }
		}

		internal static Rigidbody BodyOf(GameObject g)
		{
			for (Transform t = g.tr; t != null; t = t.parentTr)
				foreach (Component c in t.go.comps) if (c is Rigidbody) return (Rigidbody)c;
			return null;
		}

		// World-aligned box from the object's position and lossy scale (unit size).
		internal static Bounds Box(Component c)
		{
			// Every collider, box or sphere, 3D or 2D, is taken as a unit box from the lossy
			// scale, unrotated, unlike Unity, which uses each collider's own shape, size, centre
			// and rotation.
			Vector3 s = c.transform.lossyScale, p = c.transform.position;
			return new Bounds(p, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
		}

		static bool Live(Component c)
		{
			if (c.destroyed || !c.go.activeInHierarchy) return false;
			return c is Collider ? ((Collider)c).enabled : ((Behaviour)c).isEnabled;
		}

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<Component> cols = new List<Component>();
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.comps.ToArray())
				{
					if (c is Rigidbody) ((Rigidbody)c).Step(dt);
					else if ((c is Collider || c is Collider2D) && Live(c)) cols.Add(c);
				}
			}
			var now = new Dictionary<KeyValuePair<Component, Component>, bool>(PairComparer.Instance);
			var events = new List<Action>();
			int n = cols.Count;
			Rigidbody[] bodies = new Rigidbody[n];
			bool[] flat = new bool[n];
			float[] box = new float[n * 6];  // centre and half size per collider
			for (int i = 0; i < n; i++)
			{
				flat[i] = cols[i] is Collider2D;
				bodies[i] = flat[i] ? null : BodyOf(cols[i].go);
				Bounds bo = Box(cols[i]);
				for (int k = 0; k < 3; k++) { box[i * 6 + k] = bo.center[k]; box[i * 6 + 3 + k] = bo.size[k] * 0.5f; }
			}
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					bool twoD = flat[i];
					// Two 2D colliders can meet without any body, and lines below let them meet
					// only as triggers; in Unity a 2D trigger or collision needs a Rigidbody2D,
					// and solid 2D colliders also collide.
					if (twoD != flat[j] || !twoD && ((object)bodies[i] == null && (object)bodies[j] == null || ReferenceEquals(bodies[i], bodies[j]))) continue;
					float ox = box[i * 6 + 3] + box[j * 6 + 3] - Math.Abs(box[i * 6] - box[j * 6]);
					float oy = box[i * 6 + 4] + box[j * 6 + 4] - Math.Abs(box[i * 6 + 1] - box[j * 6 + 1]);
					float oz = twoD ? 1 : box[i * 6 + 5] + box[j * 6 + 5] - Math.Abs(box[i * 6 + 2] - box[j * 6 + 2]);
					if (ox <= 0 || oy <= 0 || oz <= 0) continue;
					Component a = cols[i], b = cols[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					Vector3 d = new Vector3(box[i * 6] - box[j * 6], box[i * 6 + 1] - box[j * 6 + 1], box[i * 6 + 2] - box[j * 6 + 2]), overlap = new Vector3(ox, oy, oz);
					bool trigger = IsTrigger(a) || IsTrigger(b);
					if (!trigger && (twoD || !Moving(ra) && !Moving(rb))) continue;
					var key = new KeyValuePair<Component, Component>(a, b);
					bool was = contacts.Remove(key);
					now[key] = trigger;
					if (trigger)
					{
						Msg m = twoD ? (was ? Msg.OnTriggerStay2D : Msg.OnTriggerEnter2D) : (was ? Msg.OnTriggerStay : Msg.OnTriggerEnter);
						events.Add(() => Tell(a, ra, m, b));
						events.Add(() => Tell(b, rb, m, a));
						continue;
					}
					Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rb != null ? rb.velocity : Vector3.zero;
					PushApart(ra, rb, d, overlap);
					Msg cm = was ? Msg.OnCollisionStay : Msg.OnCollisionEnter;
					Collision ca = new Collision { gameObject = b.go, relativeVelocity = vb - va };
					Collision cb = new Collision { gameObject = a.go, relativeVelocity = va - vb };
					events.Add(() => Tell(a, ra, cm, ca));
					events.Add(() => Tell(b, rb, cm, cb));
				}
			foreach (var gone in contacts)
			{
				Component a = gone.Key.Key, b = gone.Key.Value;
				if (a.destroyed || b.destroyed) continue;
				bool twoD = a is Collider2D;
				Rigidbody ra = twoD ? null : BodyOf(a.go), rb = twoD ? null : BodyOf(b.go);
				if (gone.Value)
				{
					Msg m = twoD ? Msg.OnTriggerExit2D : Msg.OnTriggerExit;
					events.Add(() => Tell(a, ra, m, b));
					events.Add(() => Tell(b, rb, m, a));
				}
				else
				{
					events.Add(() => Tell(a, ra, Msg.OnCollisionExit, new Collision { gameObject = b.go }));
					events.Add(() => Tell(b, rb, Msg.OnCollisionExit, new Collision { gameObject = a.go }));
				}
			}
			contacts.Clear();
			foreach (var kv in now) contacts[kv.Key] = kv.Value;
			foreach (Action e in events) e();
		}

		static bool Moving(Rigidbody r) { return r != null && !r.isKinematic; }
		static bool IsTrigger(Component c) { return c is Collider ? ((Collider)c).isTrigger : ((Collider2D)c).isTrigger; }

		// To the scripts on the collider's object and on its rigidbody's object.
		static void Tell(Component c, Rigidbody body, Msg m, object arg)
		{
			if (c.destroyed) return;
			Messages.SendToObject(c.go, m, arg);
			if (body != null && body.go != c.go && !body.destroyed) Messages.SendToObject(body.go, m, arg);
		}

		// The moving body (or both, half each) leaves along the axis of least overlap and stops on that axis.
		static void PushApart(Rigidbody ra, Rigidbody rb, Vector3 d, Vector3 overlap)
		{
			bool ma = Moving(ra), mb = Moving(rb);
			int axis = -1;
			for (int i = 0; i < 3; i++)
				if ((!ma || !ra.Frozen(i)) && (!mb || !rb.Frozen(i)) && (axis < 0 || overlap[i] < overlap[axis])) axis = i;
			if (axis < 0) return;
			// The friction values in PhysicMaterial are never read, and mass does not weigh the
			// split: the overlap goes half to each moving body, or all to one, and that axis of
			// velocity is zeroed, unlike Unity's solver, which uses mass, friction and bounce.
			float share = ma && mb ? 0.5f : 1f, sign = d[axis] >= 0 ? 1 : -1;
			if (ma) Push(ra, axis, sign * overlap[axis] * share);
			if (mb) Push(rb, axis, -sign * overlap[axis] * share);
		}
		static void Push(Rigidbody r, int axis, float by)
		{
			Vector3 p = r.transform.position;
			p[axis] += by;
			r.transform.position = p;
			Vector3 v = r.velocity;
			v[axis] = 0;
			r.velocity = v;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = maxDistance;
			bool hit = false;
			foreach (GameObject g in Engine.objects)
			{
				if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
				foreach (Component c in g.comps)
				{
					if (!(c is Collider) || !Live(c)) continue;
					float t;
					// A ray that starts inside a box hits it at distance 0, unlike Unity, where a
					// raycast does not detect a collider that holds its origin.
					if (!Enter(Box(c), origin, dir, out t) || t > best) continue;
					best = t;
					hit = true;
					hitInfo = new RaycastHit { point = origin + dir * t, collider = (Collider)c };
				}
			}
			return hit;
		}
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { RaycastHit h; return Linecast(start, end, out h, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask); }

		// Where a ray first meets a box (slab test); a ray starting inside meets it at 0.
		static bool Enter(Bounds b, Vector3 o, Vector3 dir, out float tEnter)
		{
			float t0 = 0, t1 = float.PositiveInfinity;
			Vector3 lo = b.min, hi = b.max;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) { tEnter = 0; return false; }
					continue;
				}
				float a = (lo[i] - o[i]) / dir[i], c = (hi[i] - o[i]) / dir[i];
				if (a > c) { float s = a; a = c; c = s; }
				if (a > t0) t0 = a;
				if (c < t1) t1 = c;
				if (t0 > t1) { tEnter = 0; return false; }
			}
			tEnter = t0;
			return true;
		}
	}
}
