// Stand-in for Unity's physics: rigidbodies integrated with gravity and drag, colliders as world-space axis-aligned boxes, overlap push-out, collision and trigger messages, ray and sweep queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}

	public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

	public class Rigidbody : Component
	{
		Vector3 m_Velocity, m_AngularVelocity;
		internal bool m_Sleeping;

		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; m_Sleeping = false; } }
		public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; m_Sleeping = false; } }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		/// <summary>
		/// Only stored; the step never reads it, while Unity smooths the transform between physics
		/// steps when it is Interpolate or Extrapolate.
		/// </summary>
		public RigidbodyInterpolation interpolation { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		/// <summary>
		/// Both this and MoveRotation set the transform at once; Unity applies them during the next
		/// physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
		public void Sleep() { m_Velocity = m_AngularVelocity = Vector3.zero; m_Sleeping = true; }

		// Sweeps this body's colliders along direction; a negative distance sweeps the opposite way.
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity)
		{
			if (distance < 0f)
			{
				direction = -direction;
				distance = -distance;
			}
			direction = direction.normalized;
			hitInfo = new RaycastHit();
			bool found = false;
			List<Collider> all = Physics.LiveColliders();
			// Every shape counts as its world-space box here: each own collider is swept as a ray
			// from its box center against other boxes grown by its extents, while Unity sweeps the
			// colliders' real shapes.
			foreach (Collider own in all)
			{
				if (own.attachedRigidbody != this)
					continue;
				Bounds b = own.bounds;
				foreach (Collider c in all)
				{
					if (c.attachedRigidbody == this || Physics.Ignored(own, c))
						continue;
					Bounds grown = c.bounds;
					grown.extents += b.extents;
					float t;
					if (Physics.RayBox(b.center, direction, grown, out t) && t <= distance && (!found || t < hitInfo.distance))
					{
						found = true;
						hitInfo = Physics.MakeHit(c, b.center + direction * t, direction, t);
					}
				}
			}
			return found;
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 anchor { get; set; }
		public Vector3 axis { get; set; } = Vector3.right;
	}

	public class FixedJoint : Joint
	{
	}

	/// <summary>
	/// The simulation does nothing with a hinge joint; in Unity it holds the body to the connected
	/// body so that it only turns about axis through anchor.
	/// </summary>
	public class HingeJoint : Joint
	{
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null)
						return r;
				}
				return null;
			}
		}

		protected virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		protected virtual Vector3 LocalSize { get { return Vector3.one; } }

		// World-space box, ignoring rotation.
		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(LocalSize, transform.lossyScale);
				return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		protected override Vector3 LocalCenter { get { return center; } }
		protected override Vector3 LocalSize { get { return size; } }
	}

	/// <summary>
	/// Collides and is hit as a box of side 2 × radius, scaled per axis; Unity uses a true sphere
	/// whose radius follows the largest axis of the scale.
	/// </summary>
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		protected override Vector3 LocalCenter { get { return center; } }
		protected override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
	}

	/// <summary>
	/// Also a box here, height long on the direction axis and 2 × radius across the others; Unity
	/// uses a capsule with rounded ends.
	/// </summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		protected override Vector3 LocalCenter { get { return center; } }
		protected override Vector3 LocalSize
		{
			get
			{
				Vector3 s = Vector3.one * radius * 2f;
				s[direction] = Mathf.Max(height, radius * 2f);
				return s;
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
		public ContactPoint[] contacts { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		/// <summary>
		/// Always the collider's transform; Unity gives the hit rigidbody's transform when there is
		/// one, as Collision.transform does here.
		/// </summary>
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public struct LayerMask
	{
		/// <summary>
		/// Without SetLayers the list ends at Water (layer 4), so NameToLayer("UI") gives -1, while
		/// Unity names layer 5 UI by default.
		/// </summary>
		static string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water" };

		public int value { get; set; }

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { LayerMask m = new LayerMask(); m.value = value; return m; }

		// Layer names indexed by layer number (up to 32), as the project's tag manager lists them.
		public static void SetLayers(string[] names) { s_Names = names; }
		public static int NameToLayer(string name) { return Array.IndexOf(s_Names, name); }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		static readonly bool[,] s_IgnoreLayers = new bool[32, 32];
		static readonly HashSet<(Collider, Collider)> s_IgnorePairs = new HashSet<(Collider, Collider)>();
		static Dictionary<(Collider, Collider), bool> s_Touching = new Dictionary<(Collider, Collider), bool>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			s_IgnoreLayers[layer1, layer2] = ignore;
			s_IgnoreLayers[layer2, layer1] = ignore;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore)
			{
				s_IgnorePairs.Add((collider1, collider2));
				s_IgnorePairs.Add((collider2, collider1));
			}
			else
			{
				s_IgnorePairs.Remove((collider1, collider2));
				s_IgnorePairs.Remove((collider2, collider1));
			}
		}

		internal static bool Ignored(Collider a, Collider b)
		{
			return s_IgnoreLayers[a.gameObject.layer, b.gameObject.layer] || s_IgnorePairs.Contains((a, b));
		}

		internal static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c != null && c.enabled && c.gameObject.activeInHierarchy)
					list.Add(c);
			}
			return list;
		}

		// Slab test: distance along the ray to where it enters the box; false if it misses or starts inside.
		internal static bool RayBox(Vector3 origin, Vector3 dir, Bounds box, out float enter)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			Vector3 min = box.min, max = box.max;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(dir[i]) < 1e-8f)
				{
					if (origin[i] < min[i] || origin[i] > max[i])
					{
						enter = 0f;
						return false;
					}
					continue;
				}
				float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
				tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
				tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
			}
			enter = tmin;
			return tmin <= tmax && tmin >= 0f;
		}

		internal static RaycastHit MakeHit(Collider c, Vector3 point, Vector3 dir, float distance)
		{
			Bounds b = c.bounds;
			Vector3 d = point - b.center, n = Vector3.zero;
			int axis = 0;
			float best = -1f;
			for (int i = 0; i < 3; i++)
			{
				float f = b.extents[i] > 0f ? Mathf.Abs(d[i]) / b.extents[i] : 0f;
				if (f > best)
				{
					best = f;
					axis = i;
				}
			}
			n[axis] = d[axis] >= 0f ? 1f : -1f;
			RaycastHit h = new RaycastHit();
			h.point = point;
			h.normal = n;
			h.distance = distance;
			h.collider = c;
			return h;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			direction = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in LiveColliders())
			{
				float t;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && RayBox(origin, direction, c.bounds, out t) && t <= distance)
					hits.Add(MakeHit(c, origin + direction * t, direction, t));
			}
			// Hits come back nearest first; Unity leaves the order of RaycastAll undefined.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(origin, direction, distance, layerMask).Length > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		// Boxes grown by the radius stand in for the swept sphere; boxes already touching the sphere at the start are hits at distance 0.
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			direction = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Bounds b = c.bounds;
				b.extents += Vector3.one * radius;
				float t;
				if (b.Contains(origin))
				{
					RaycastHit h = new RaycastHit();
					h.collider = c;
					h.normal = -direction;
					hits.Add(h);
				}
				else if (RayBox(origin, direction, b, out t) && t <= distance)
					hits.Add(MakeHit(c, origin + direction * t, direction, t));
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		// One fixed step: move bodies, keep joints, push solid overlaps apart, then send the contact messages.
		internal static void Simulate(float dt)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody r = (Rigidbody)o;
				if (r == null || r.isKinematic || r.m_Sleeping || !r.gameObject.activeInHierarchy)
					continue;
				Vector3 v = r.velocity;
				if (r.useGravity)
					v += gravity * dt;
				v *= Mathf.Max(0f, 1f - r.drag * dt);
				r.velocity = Freeze(v, r.constraints, 2);
				r.transform.position += r.velocity * dt;
				Vector3 w = Freeze(r.angularVelocity, r.constraints, 16);
				if (w != Vector3.zero)
					r.transform.rotation = Quaternion.Euler(w * Mathf.Rad2Deg * dt) * r.transform.rotation;
			}
			foreach (Object o in Object.FindObjectsOfType(typeof(Joint)))
			{
				Joint j = (Joint)o;
				Rigidbody self = j.GetComponent<Rigidbody>();
				if (j is FixedJoint && self != null && j.connectedBody != null && !self.isKinematic)
				{
					// The welded body rides along with the body it is fixed to, keeping the offset it had when first seen.
					if (!s_JointOffsets.ContainsKey(j))
						s_JointOffsets[j] = j.connectedBody.transform.InverseTransformPoint(self.transform.position);
					// Only position and velocity follow the connected body; Unity's fixed joint
					// also locks the rotation to it.
					self.transform.position = j.connectedBody.transform.TransformPoint(s_JointOffsets[j]);
					self.velocity = j.connectedBody.velocity;
				}
			}

			List<Collider> all = LiveColliders();
			Rigidbody[] bodies = all.ConvertAll(c => c.attachedRigidbody).ToArray();
			Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
			List<Action> messages = new List<Action>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int k = i + 1; k < all.Count; k++)
				{
					Collider a = all[i], b = all[k];
					Rigidbody ra = bodies[i], rb = bodies[k];
					if ((ra == null && rb == null) || ra == rb || Ignored(a, b))
						continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool dynA = ra != null && !ra.isKinematic, dynB = rb != null && !rb.isKinematic;
					if (!trigger && !dynA && !dynB)
						continue;
					Bounds ba = a.bounds, bb = b.bounds;
					Vector3 d = bb.center - ba.center;
					Vector3 overlap = ba.extents + bb.extents - new Vector3(Mathf.Abs(d.x), Mathf.Abs(d.y), Mathf.Abs(d.z));
					if (overlap.x < -0.001f || overlap.y < -0.001f || overlap.z < -0.001f)
						continue;
					if (trigger)
					{
						if (overlap.x > 0f && overlap.y > 0f && overlap.z > 0f)
							now[(a, b)] = true;
						continue;
					}
					now[(a, b)] = false;
					Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rb != null ? rb.velocity : Vector3.zero;
					// Push apart along the axis of least overlap that the moving bodies may move on.
					int axis = -1;
					for (int n = 0; n < 3; n++)
					{
						bool free = (dynA && !Frozen(ra, n)) || (dynB && !Frozen(rb, n));
						if (free && (axis < 0 || overlap[n] < overlap[axis]))
							axis = n;
					}
					Vector3 normal = Vector3.zero;
					if (axis >= 0)
					{
						float sign = d[axis] >= 0f ? -1f : 1f;
						normal[axis] = sign;
						float push = Mathf.Max(0f, overlap[axis]);
						bool moveA = dynA && !Frozen(ra, axis), moveB = dynB && !Frozen(rb, axis);
						// Two movable bodies share the push evenly whatever their mass, and Push
						// only stops motion into the contact, with no bounce or friction; Unity's
						// solver weighs the response by mass and friction.
						float shareA = moveA && moveB ? 0.5f : moveA ? 1f : 0f;
						if (moveA)
							Push(ra, axis, sign, push * shareA);
						if (moveB)
							Push(rb, axis, -sign, push * (1f - shareA));
					}
					Vector3 point = Vector3.zero;
					for (int n = 0; n < 3; n++)
						point[n] = (Mathf.Max(ba.min[n], bb.min[n]) + Mathf.Min(ba.max[n], bb.max[n])) * 0.5f;
					bool enter = !s_Touching.ContainsKey((a, b));
					Collision toA = MakeCollision(a, b, point, normal, vb - va);
					Collision toB = MakeCollision(b, a, point, -normal, va - vb);
					string name = enter ? "OnCollisionEnter" : "OnCollisionStay";
					messages.Add(() => Send(a, ra, name, toA));
					messages.Add(() => Send(b, rb, name, toB));
				}
			}
			foreach (KeyValuePair<(Collider, Collider), bool> p in now)
			{
				if (!p.Value)
					continue;
				Collider a = p.Key.Item1, b = p.Key.Item2;
				string name = s_Touching.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter";
				messages.Add(() => Send(a, a.attachedRigidbody, name, b));
				messages.Add(() => Send(b, b.attachedRigidbody, name, a));
			}
			foreach (KeyValuePair<(Collider, Collider), bool> p in s_Touching)
			{
				if (now.ContainsKey(p.Key))
					continue;
				Collider a = p.Key.Item1, b = p.Key.Item2;
				if (p.Value)
				{
					messages.Add(() => Send(a, a == null ? null : a.attachedRigidbody, "OnTriggerExit", b));
					messages.Add(() => Send(b, b == null ? null : b.attachedRigidbody, "OnTriggerExit", a));
				}
				else
				{
					if (a != null && b != null)
					{
						messages.Add(() => Send(a, a.attachedRigidbody, "OnCollisionExit", MakeCollision(a, b, Vector3.zero, Vector3.zero, Vector3.zero)));
						messages.Add(() => Send(b, b.attachedRigidbody, "OnCollisionExit", MakeCollision(b, a, Vector3.zero, Vector3.zero, Vector3.zero)));
					}
				}
			}
			s_Touching = now;
			foreach (Action m in messages)
				m();
		}

		static readonly Dictionary<Joint, Vector3> s_JointOffsets = new Dictionary<Joint, Vector3>();

		static Vector3 Freeze(Vector3 v, RigidbodyConstraints c, int firstBit)
		{
			for (int i = 0; i < 3; i++)
				if (((int)c & (firstBit << i)) != 0)
					v[i] = 0f;
			return v;
		}

		static bool Frozen(Rigidbody r, int axis) { return ((int)r.constraints & (2 << axis)) != 0; }

		static void Push(Rigidbody r, int axis, float sign, float amount)
		{
			Vector3 p = r.transform.position;
			p[axis] += sign * amount;
			r.transform.position = p;
			Vector3 v = r.velocity;
			if (v[axis] * sign < 0f)
			{
				v[axis] = 0f;
				r.velocity = v;
			}
		}

		static Collision MakeCollision(Collider self, Collider other, Vector3 point, Vector3 normal, Vector3 relative)
		{
			ContactPoint cp = new ContactPoint();
			cp.point = point;
			cp.normal = normal;
			cp.thisCollider = self;
			cp.otherCollider = other;
			Collision c = new Collision();
			c.collider = other;
			c.contacts = new ContactPoint[] { cp };
			c.relativeVelocity = relative;
			return c;
		}

		// The message goes to the collider's object and, when different, to its rigidbody's object.
		static void Send(Collider to, Rigidbody body, string name, object arg)
		{
			if (to == null || to.gameObject == null)
				return;
			to.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != to.gameObject)
				body.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
