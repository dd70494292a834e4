// Stand-in for the Unity engine: physics. No physics engine: colliders are axis-aligned boxes (from
// their sizes and the transform's position and scale), rigidbodies integrate forces and gravity and
// are pushed out of solid colliders, triggers report enter and exit, solid contacts report their
// start, and a character controller stands on the top of what is under it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask(int value)
		{
			return new LayerMask { value = value };
		}

		/// <summary>
		/// A fixed table here: Unity reads the project's layer names, so built-in layers such as
		/// Water or UI, which Unity numbers, give -1 in this stub, and only WorldSpawn is known
		/// beyond the three listed.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			switch (layerName)
			{
				case "Default": return 0;
				case "Ignore Raycast": return 2;
				case "WorldSpawn": return 8;
				default: return -1;
			}
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform
		{
			get { return collider == null ? null : collider.transform; }
		}

		public Rigidbody rigidbody
		{
			get { return collider == null ? null : collider.attachedRigidbody; }
		}
	}

	public class Collision
	{
		public Collider collider;
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 moveDirection;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The box in the object's own space.
		internal virtual Bounds LocalBox
		{
			get { return new Bounds(Vector3.zero, Vector3.one); }
		}

		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBox;
				Vector3 s = transform.lossyScale;
				// A controller's capsule stays upright whatever the rotation.
				Vector3 center = this is CharacterController ? transform.position + Vector3.Scale(s, local.center) : transform.TransformPoint(local.center);
				// The size is only scaled, never rotated, so a turned object keeps its unturned
				// box here, unlike Unity, whose bounds enclose the rotated collider.
				return new Bounds(center, Vector3.Scale(new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)), local.size));
			}
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					if (t.rigidbody != null)
					{
						return t.rigidbody;
					}
				}
				return null;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		internal bool Live
		{
			get { return enabled && !destroyed && gameObject.active && gameObject.InScene; }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Bounds LocalBox
		{
			get { return new Bounds(center, size); }
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override Bounds LocalBox
		{
			// Contacts and raycasts treat the sphere as this cube, so hits near its corners count
			// here, unlike Unity, which tests the sphere itself.
			get { return new Bounds(center, Vector3.one * radius * 2f); }
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 velocity;
		public bool isGrounded;
		public CollisionFlags collisionFlags;

		internal override Bounds LocalBox
		{
			get { return new Bounds(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f)); }
		}

		// Moves by the motion; a fall that reaches the top of a solid collider under the controller
		// stops on it.
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			float startBottom = bounds.min.y;
			transform.position = start + motion;
			Bounds moved = bounds;
			Collider ground = null;
			float top = float.MinValue;
			foreach (Collider c in Physics.Colliders())
			{
				if (c == this || c.isTrigger)
				{
					continue;
				}
				Bounds b = c.bounds;
				bool under = moved.min.x < b.max.x && moved.max.x > b.min.x && moved.min.z < b.max.z && moved.max.z > b.min.z;
				// Only a landing on a top counts: walls and ceilings never stop the move, and
				// Sides or Above are never set, unlike Unity, which slides along every collider it
				// meets and reports each of them.
				if (under && startBottom >= b.max.y - 0.05f && moved.min.y <= b.max.y && b.max.y > top)
				{
					top = b.max.y;
					ground = c;
				}
			}
			collisionFlags = CollisionFlags.None;
			isGrounded = ground != null;
			if (isGrounded)
			{
				transform.position += new Vector3(0f, top - moved.min.y, 0f);
				collisionFlags = CollisionFlags.Below;
			}
			velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			if (isGrounded)
			{
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = ground, moveDirection = motion.normalized }, SendMessageOptions.DontRequireReceiver);
			}
			return collisionFlags;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		/// <summary>
		/// Has no effect: bodies never rotate in this stub, while in Unity they turn from contacts
		/// and torque unless this is set.
		/// </summary>
		public bool freezeRotation;
		Vector3 force;
		Vector3 change;
		bool centerSet;
		Vector3 center;

		// Unless set, the centre of the object's collider.
		public Vector3 centerOfMass
		{
			get
			{
				if (centerSet)
				{
					return center;
				}
				Collider c = collider;
				return c == null ? Vector3.zero : c.LocalBox.center;
			}
			set
			{
				center = value;
				centerSet = true;
			}
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 f)
		{
			AddForce(f, ForceMode.Force);
		}

		public void AddForce(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: force += f / mass; break;
				case ForceMode.Acceleration: force += f; break;
				case ForceMode.Impulse: change += f / mass; break;
				case ForceMode.VelocityChange: change += f; break;
			}
		}

		internal void Integrate(float dt)
		{
			if (!isKinematic)
			{
				velocity += force * dt + change;
				if (useGravity)
				{
					velocity += Physics.gravity * dt;
				}
				transform.position += velocity * dt;
			}
			force = Vector3.zero;
			change = Vector3.zero;
		}

		// Moves the body's solid collider out of each solid collider it overlaps, along the axis of
		// least overlap, and stops it along that axis.
		internal void PushOut(Collider self, List<Collider> all)
		{
			foreach (Collider other in all)
			{
				Bounds a = self.bounds;
				Bounds b = other.bounds;
				if (other.isTrigger || other.attachedRigidbody == this || !a.Intersects(b))
				{
					continue;
				}
				int axis = 0;
				float depth = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					float d = a.center[i] < b.center[i] ? b.min[i] - a.max[i] : b.max[i] - a.min[i];
					if (Mathf.Abs(d) < Mathf.Abs(depth))
					{
						depth = d;
						axis = i;
					}
				}
				Vector3 push = Vector3.zero;
				push[axis] = depth;
				transform.position += push;
				Vector3 v = velocity;
				v[axis] = 0f;
				velocity = v;
			}
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		const int DefaultMask = ~(1 << 2);
		static HashSet<long> touching = new HashSet<long>();

		internal static void Reset()
		{
			touching.Clear();
		}

		internal static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject g in Engine.SceneObjects())
			{
				foreach (Component c in g.components)
				{
					if (c is Collider col && col.Live)
					{
						all.Add(col);
					}
				}
			}
			return all;
		}

		// One physics step: bodies move and are pushed out of solid colliders, then trigger
		// contacts and the start of solid contacts are reported.
		internal static void Simulate()
		{
			foreach (GameObject g in Engine.SceneObjects())
			{
				Rigidbody body = g.rigidbody;
				if (body != null && g.active)
				{
					body.Integrate(Time.fixedDeltaTime);
				}
			}
			List<Collider> all = Colliders();
			foreach (Collider c in all)
			{
				if (c.rigidbody != null && !c.rigidbody.isKinematic && !c.isTrigger)
				{
					c.rigidbody.PushOut(c, all);
				}
			}
			HashSet<long> now = new HashSet<long>();
			List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i];
					Collider b = all[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (a.gameObject == b.gameObject || !(trigger ? Moves(a) || Moves(b) : a.attachedRigidbody != null || b.attachedRigidbody != null) || !Touch(a, b, trigger ? 0f : 0.01f))
					{
						continue;
					}
					long key = ((long)a.id << 32) | (uint)b.id;
					now.Add(key);
					if (!touching.Contains(key))
					{
						entered.Add(new KeyValuePair<Collider, Collider>(a, b));
					}
				}
			}
			List<KeyValuePair<Collider, Collider>> left = new List<KeyValuePair<Collider, Collider>>();
			foreach (long key in touching)
			{
				if (!now.Contains(key))
				{
					Collider a = all.Find(c => c.id == (int)(key >> 32));
					Collider b = all.Find(c => c.id == (int)(uint)key);
					if (a != null && b != null)
					{
						left.Add(new KeyValuePair<Collider, Collider>(a, b));
					}
				}
			}
			touching = now;
			foreach (KeyValuePair<Collider, Collider> pair in entered)
			{
				Report(pair.Key.isTrigger || pair.Value.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter", pair.Key, pair.Value);
			}
			// Only enter messages and trigger exits are sent, while Unity also sends
			// OnTriggerStay, OnCollisionStay and OnCollisionExit.
			foreach (KeyValuePair<Collider, Collider> pair in left.FindAll(p => p.Key.isTrigger || p.Value.isTrigger))
			{
				Report("OnTriggerExit", pair.Key, pair.Value);
			}
		}

		// Overlap, or for solid colliders a gap within the margin, as bodies pushed out rest there.
		static bool Touch(Collider a, Collider b, float margin)
		{
			Bounds box = a.bounds;
			box.size += Vector3.one * margin * 2f;
			return box.Intersects(b.bounds);
		}

		static bool Moves(Collider c)
		{
			return c.attachedRigidbody != null || c is CharacterController;
		}

		// Each side hears of the other, on the collider's object and on its rigidbody's if that is
		// another one.
		static void Report(string message, Collider a, Collider b)
		{
			Tell(message, a, b);
			Tell(message, b, a);
		}

		static void Tell(string message, Collider self, Collider other)
		{
			Rigidbody body = self.attachedRigidbody;
			foreach (GameObject g in new[] { self.gameObject, body != null && body.gameObject != self.gameObject ? body.gameObject : null })
			{
				if (g != null && self.Live && other.Live)
				{
					object value = message == "OnCollisionEnter" ? new Collision { collider = other } : other;
					Engine.Guard(() => g.SendMessage(message, value, SendMessageOptions.DontRequireReceiver));
				}
			}
		}

		static bool InMask(Collider c, int mask)
		{
			return (mask & (1 << c.gameObject.layer)) != 0;
		}

		// Slab test; a ray that starts inside a box does not hit it.
		static bool Hit(Collider c, Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Bounds b = c.bounds;
			if (b.Contains(origin))
			{
				return false;
			}
			float enter = float.MinValue;
			float exit = float.MaxValue;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(dir[i]) < 1e-8f)
				{
					if (origin[i] < b.min[i] || origin[i] > b.max[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (b.min[i] - origin[i]) / dir[i];
				float t2 = (b.max[i] - origin[i]) / dir[i];
				if (t1 > t2)
				{
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				if (t1 > enter)
				{
					enter = t1;
					axis = i;
				}
				exit = Mathf.Min(exit, t2);
			}
			if (enter > exit || enter < 0f || enter > maxDistance)
			{
				return false;
			}
			Vector3 normal = Vector3.zero;
			normal[axis] = dir[axis] > 0f ? -1f : 1f;
			hit = new RaycastHit { point = origin + dir * enter, normal = normal, distance = enter, collider = c };
			return true;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach (Collider c in Colliders())
			{
				if (InMask(c, layerMask) && Hit(c, origin, dir, distance, out RaycastHit hit))
				{
					hits.Add(hit);
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), DefaultMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().FindAll(c => InMask(c, DefaultMask) && Vector3.Distance(c.bounds.ClosestPoint(position), position) <= radius).ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius)
		{
			return OverlapSphere(position, radius).Length > 0;
		}
	}
}
