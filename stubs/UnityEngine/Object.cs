// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform) and the attributes the scripts carry.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	public class Object
	{
		static int nextId = 1;
		[NonSerialized] internal int id = nextId++;
		[NonSerialized] internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// A destroyed object compares equal to null, as in the engine.
		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return id;
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Engine.Clone(original, null);
			Transform t = clone is GameObject g ? g.transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj)
			{
				Engine.ScheduleDestroy(obj, Time.time + t);
			}
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DestroyObject(Object obj, float t)
		{
			Destroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj)
			{
				Engine.DestroyNow(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target is GameObject go ? go : ((Component)target).gameObject;
			g.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject g in Engine.SceneObjects())
			{
				if (!g.active)
				{
					continue;
				}
				foreach (Component c in g.components)
				{
					if (type.IsInstanceOfType(c))
					{
						return c;
					}
				}
			}
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in Engine.SceneObjects())
			{
				if (!g.active)
				{
					continue;
				}
				if (type.IsInstanceOfType(g))
				{
					found.Add(g);
				}
				foreach (Component c in g.components)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}
	}

	public class ScriptableObject : Object
	{
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		internal bool isActive = true;
		internal bool isAsset;
		internal bool keepOnLoad;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			AddComponent(typeof(Transform));
		}

		// Used by cloning: the copy gets its components from the original.
		internal GameObject(bool bare)
		{
			Engine.objects.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		internal bool InScene
		{
			get { return !destroyed && !transform.root.gameObject.isAsset; }
		}

		public bool active
		{
			get { return isActive; }
			set
			{
				isActive = value;
				if (value && InScene)
				{
					foreach (Component c in components.ToArray())
					{
						Engine.Awake(c);
					}
				}
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform) && components.Count > 0)
			{
				return transform;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.owner = this;
			components.Add(c);
			if (isActive && InScene)
			{
				Engine.Awake(c);
			}
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (c.GetType().Name == type)
				{
					return c;
				}
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			return Engine.Typed(type, components.FindAll(c => type.IsInstanceOfType(c)));
		}

		public Component GetComponentInChildren(Type type)
		{
			if (isActive)
			{
				Component c = GetComponent(type);
				if (c != null)
				{
					return c;
				}
			}
			foreach (Transform child in transform.children)
			{
				Component c = child.gameObject.GetComponentInChildren(type);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found);
			return Engine.Typed(type, found);
		}

		void CollectInChildren(Type type, bool includeInactive, List<Component> found)
		{
			if (isActive || includeInactive)
			{
				found.AddRange(components.FindAll(c => type.IsInstanceOfType(c)));
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.CollectInChildren(type, includeInactive, found);
			}
		}

		public void SendMessage(string methodName)
		{
			Engine.Send(this, methodName, null, false);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.Send(this, methodName, value, true);
		}

		/// <summary>
		/// The options argument is ignored in this stub, so a message with RequireReceiver that no
		/// component handles passes silently; Unity reports an error in that case. The same holds
		/// for the overload below, which takes a value.
		/// </summary>
		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.Send(this, methodName, null, false);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Send(this, methodName, value, true);
		}

		/// <summary>
		/// As with SendMessage, the options argument is ignored by both upward overloads in this
		/// stub; Unity reports an error when RequireReceiver is given and no receiver is found.
		/// </summary>
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Engine.Send(t.gameObject, methodName, value, true);
			}
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Engine.Send(t.gameObject, methodName, null, false);
			}
		}

		/// <summary>
		/// Only an exact match on an object's own name is tried here, so a name containing '/' is
		/// never treated as a path; Unity walks the hierarchy for such names.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.SceneObjects())
			{
				if (g.isActive && g.name == name)
				{
					return g;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Engine.SceneObjects())
			{
				if (g.isActive && g.tag == tag)
				{
					return g;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in Engine.SceneObjects())
			{
				if (g.isActive && g.tag == tag)
				{
					found.Add(g);
				}
			}
			return found.ToArray();
		}

		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Light light { get { return (Light)GetComponent(typeof(Light)); } }
		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }
		public ParticleEmitter particleEmitter { get { return (ParticleEmitter)GetComponent(typeof(ParticleEmitter)); } }
		public GUITexture guiTexture { get { return (GUITexture)GetComponent(typeof(GUITexture)); } }
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return owner.GetComponentsInChildren(type, includeInactive); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { owner.SendMessageUpwards(methodName, value, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { owner.SendMessageUpwards(methodName, options); }

		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public Animation animation { get { return owner.animation; } }
		public Renderer renderer { get { return owner.renderer; } }
		public AudioSource audio { get { return owner.audio; } }
		public Light light { get { return owner.light; } }
		public Camera camera { get { return owner.camera; } }
		public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }
		public GUITexture guiTexture { get { return owner.guiTexture; } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				isEnabled = value;
				OnEnabledChanged();
			}
		}

		internal virtual void OnEnabledChanged()
		{
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	// Resumes after this frame's GUI pass.
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Engine.invokes.RemoveAll(i => i.target == this);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}
	}

	public class Transform : Component
	{
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value.Normalized; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value.Normalized : Quaternion.Inverse(parentTransform.rotation) * value.Normalized; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
					Vector3 ps = value.lossyScale;
					localScl = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				}
				else
				{
					localScl = s;
				}
				position = p;
				rotation = r;
			}
		}

		internal void SetParentRaw(Transform value)
		{
			parentTransform = value;
		}

		static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray())
			{
				child.parent = null;
			}
		}

		Vector3 LocalToParent(Vector3 p)
		{
			return localPos + localRot * Vector3.Scale(localScl, p);
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = LocalToParent(position);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = parentTransform == null ? position : parentTransform.InverseTransformPoint(position);
			p = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(Div(p.x, localScl.x), Div(p.y, localScl.y), Div(p.z, localScl.z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 TransformDirection(float x, float y, float z)
		{
			return TransformDirection(new Vector3(x, y, z));
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero)
			{
				rotation = Quaternion.LookRotation(dir);
			}
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localRot = localRot * Quaternion.Euler(eulerAngles);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			localRot = localRot * Quaternion.AngleAxis(angle, axis);
		}

		public void Translate(float x, float y, float z)
		{
			position += TransformDirection(x, y, z);
		}
	}
}
