// Stand-in for the Unity engine: the player loop the host and the tests drive (frame step, levels,
// messages, Invoke, coroutines, destroys, cloning). Only the host and the tests call Engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float at;
			public float rate;
		}

		internal class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public float until;
			public int frame;
			public Coroutine handle = new Coroutine();
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Behaviour> pendingStarts = new List<Behaviour>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Routine> coroutines = new List<Routine>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static string pendingLevel;
		static Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		// Exceptions the scripts threw during steps; the engine logs them and goes on.

		// The controls the last frame's OnGUI passes drew, in drawing order.
		public static List<GuiControl> Controls = new List<GuiControl>();

		// What the game said to the web page (ExternalEval, ExternalCall), oldest first.
		public static List<string> PageCalls = new List<string>();

		// Registers the builder of a level, run when Application.LoadLevel(name) takes effect.
		public static void RegisterLevel(string name, Action builder)
		{
			levels[name] = builder;
		}

		// Makes a prefab: an object outside the scene, copied into it by Instantiate.
		public static GameObject Prefab(string name)
		{
			GameObject g = new GameObject(name);
			g.isAsset = true;
			return g;
		}

		// Loads a level now, as the player does with the first scene.
		public static void LoadLevel(string name)
		{
			pendingLevel = name;
			DoLevelLoad();
		}

		// Forgets every object, level and setting, so a test starts from nothing.
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
			{
				g.destroyed = true;
				foreach (Component c in g.components)
				{
					c.destroyed = true;
				}
			}
			objects.Clear();
			pendingStarts.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			levels.Clear();
			pendingLevel = null;
			PageCalls.Clear();
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Physics.Reset();
			Application.loadedLevelName = string.Empty;
			AudioListener.volume = 1f;
			Screen.lockCursor = false;
			Screen.showCursor = true;
			Random.seed = 0;
		}

		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				Step();
			}
		}

		// One frame, in the player's order.
		public static void Step()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			foreach (Behaviour b in pendingStarts.ToArray())
			{
				if (b.destroyed)
				{
					pendingStarts.Remove(b);
				}
				else if (b.enabled && b.gameObject.active && b.gameObject.InScene)
				{
					pendingStarts.Remove(b);
					if (b is MonoBehaviour m)
					{
						m.started = true;
						Call(m, "Start");
					}
					else
					{
						((Animation)b).Play();
					}
				}
			}
			// FixedUpdate and the physics step run exactly once per frame when time is running,
			// with Time.deltaTime set to fixedDeltaTime, whatever the frame's real length; Unity
			// instead runs them zero or more times per frame as elapsed time accumulates.
			if (Time.timeScale > 0f)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Simulate();
				Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			}
			Broadcast("Update");
			RunInvokes();
			RunCoroutines(false);
			Animation.StepAll();
			AudioSource.StepAll();
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			Broadcast("OnGUI");
			RunCoroutines(true);
			RunDestroys();
			if (pendingLevel != null)
			{
				DoLevelLoad();
			}
		}

		internal static void RequestLevel(string name)
		{
			pendingLevel = name;
		}

		internal static bool LevelPending
		{
			get { return pendingLevel != null; }
		}

		static void DoLevelLoad()
		{
			string name = pendingLevel;
			pendingLevel = null;
			// A name with no registered builder still clears the scene and becomes
			// Application.loadedLevelName, leaving an empty level, whereas Unity logs that the
			// level cannot be loaded and keeps the current scene.
			foreach (GameObject g in SceneObjects())
			{
				if (g.transform.parent == null && !g.keepOnLoad)
				{
					DestroyNow(g);
				}
			}
			Application.loadedLevelName = name;
			Time.LevelLoaded();
			if (levels.TryGetValue(name, out Action builder))
			{
				builder();
			}
		}

		// The objects of the scene (not prefabs), in creation order.
		internal static List<GameObject> SceneObjects()
		{
			return objects.FindAll(g => g.InScene);
		}

		static void Broadcast(string method)
		{
			foreach (GameObject g in SceneObjects())
			{
				if (!g.active)
				{
					continue;
				}
				foreach (Component c in g.components.ToArray())
				{
					if (c is MonoBehaviour b && b.started && b.enabled && !b.destroyed && g.active)
					{
						if (method == "OnGUI")
						{
							GUI.BeginPass();
						}
						Call(b, method);
					}
				}
			}
		}

		internal static void Awake(Component c)
		{
			if (c is AudioSource s && s.playOnAwake && s.enabled)
			{
				s.Play();
			}
			// Play Automatically: the default clip plays when the object starts, before its scripts'
			// Start.
			if (c is Animation a)
			{
				pendingStarts.Insert(0, a);
			}
			if (c is MonoBehaviour b && !b.awoken)
			{
				b.awoken = true;
				pendingStarts.Add(b);
				Call(b, "Awake");
			}
		}

		// Calls a parameterless method of the script by name, logging what it throws.
		internal static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = Find(b.GetType(), method, 0);
			if (m == null)
			{
				return;
			}
			Guard(() => m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null));
		}

		internal static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
		}

		static MethodInfo Find(Type type, string name, int parameters)
		{
			string key = type.FullName + "." + name;
			if (!methodCache.TryGetValue(key, out MethodInfo[] found))
			{
				List<MethodInfo> all = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1)
						{
							all.Add(m);
						}
					}
				}
				found = all.ToArray();
				methodCache[key] = found;
			}
			foreach (MethodInfo m in found)
			{
				if (m.GetParameters().Length == parameters)
				{
					return m;
				}
			}
			return null;
		}

		// SendMessage: every script of the object with a method of that name gets the call.
		internal static void Send(GameObject g, string method, object value, bool hasValue)
		{
			// A method name that no script of the object answers is skipped silently, and inactive
			// objects still get the call; Unity's SendMessage by default logs an error when
			// nothing receives it and sends nothing to inactive objects.
			if (!g)
			{
				return;
			}
			foreach (Component c in g.components.ToArray())
			{
				if (c is MonoBehaviour b && !b.destroyed)
				{
					Invoke(b, method, value, hasValue);
				}
			}
		}

		static void Invoke(MonoBehaviour b, string method, object value, bool hasValue)
		{
			MethodInfo m = hasValue ? Find(b.GetType(), method, 1) : null;
			if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
			{
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, new object[] { value }, null);
				return;
			}
			m = Find(b.GetType(), method, 0);
			if (m != null)
			{
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}

		// An animation event: the argument follows the receiving method's parameter type.
		internal static void SendEvent(GameObject g, AnimationEvent evt)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (c is MonoBehaviour b && !b.destroyed)
				{
					MethodInfo m = Find(b.GetType(), evt.functionName, 1);
					if (m == null)
					{
						Guard(() => Invoke(b, evt.functionName, null, false));
						continue;
					}
					Type p = m.GetParameters()[0].ParameterType;
					object value = p == typeof(string) ? evt.stringParameter : p == typeof(float) ? evt.floatParameter : p == typeof(int) ? (object)evt.intParameter : evt;
					Guard(() => m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, new object[] { value }, null));
				}
			}
		}

		internal static Component[] Typed(Type type, List<Component> list)
		{
			Array result = Array.CreateInstance(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				result.SetValue(list[i], i);
			}
			return (Component[])result;
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
		{
			invokes.Add(new Invocation { target = target, method = method, at = Time.time + time, rate = rate });
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.target.destroyed)
				{
					invokes.Remove(i);
					continue;
				}
				if (Time.time < i.at || !invokes.Contains(i))
				{
					continue;
				}
				if (i.rate >= 0f)
				{
					i.at += i.rate;
				}
				else
				{
					invokes.Remove(i);
				}
				Call(i.target, i.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner };
			r.stack.Push(routine);
			coroutines.Add(r);
			Advance(r);
			return r.handle;
		}

		// Runs the coroutine to its next yield and notes what it waits for.
		static void Advance(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more = false;
				Guard(() => more = top.MoveNext());
				if (!more)
				{
					r.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					r.stack.Push(nested);
					continue;
				}
				r.wait = current;
				r.until = current is WaitForSeconds w ? Time.time + w.seconds : 0f;
				r.frame = Time.frameCount;
				return;
			}
			r.handle.done = true;
			coroutines.Remove(r);
		}

		// The end-of-frame pass resumes only routines waiting on WaitForEndOfFrame, even those that
		// yielded it this frame.
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Routine r in coroutines.ToArray())
			{
				if (r.owner.destroyed || !r.owner.gameObject.active)
				{
					coroutines.Remove(r);
					continue;
				}
				if (!coroutines.Contains(r) || (r.wait is WaitForEndOfFrame) != endOfFrame || (r.frame == Time.frameCount && !endOfFrame))
				{
					continue;
				}
				if (Time.time < r.until)
				{
					continue;
				}
				if (r.wait is WWW www)
				{
					www.Wait();
				}
				if (r.wait is Coroutine c && !c.done)
				{
					continue;
				}
				Advance(r);
			}
		}

		internal static void ScheduleDestroy(Object obj, float at)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, at));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
			{
				if (d.Value <= Time.time)
				{
					destroys.Remove(d);
					if (d.Key)
					{
						DestroyNow(d.Key);
					}
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			// Passing a Transform does nothing here, silently, while Unity refuses to destroy a
			// transform component and logs an error.
			if (obj is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				if (g.transform.parent != null)
				{
					g.transform.parent.children.Remove(g.transform);
				}
				foreach (Component c in g.components)
				{
					Forget(c);
				}
				g.destroyed = true;
				objects.Remove(g);
			}
			else if (obj is Component c && !(obj is Transform))
			{
				c.gameObject.components.Remove(c);
				Forget(c);
			}
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			invokes.RemoveAll(i => i.target == c);
			coroutines.RemoveAll(r => r.owner == c);
		}

		// Instantiate: copies the object with its children and components. References that point
		// inside the original point to the copies; the rest are shared.
		internal static Object Clone(Object original, Transform parent)
		{
			GameObject root = original is GameObject g ? g : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			Allocate(root, map, made);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				CopyFields(pair.Key, pair.Value, map);
			}
			GameObject copy = (GameObject)map[root];
			copy.isAsset = false;
			copy.keepOnLoad = false;
			copy.name = root.name + "(Clone)";
			copy.transform.SetParentRaw(null);
			copy.transform.position = root.transform.position;
			copy.transform.rotation = root.transform.rotation;
			copy.transform.localScale = root.transform.lossyScale;
			foreach (GameObject m in made)
			{
				if (m.active)
				{
					foreach (Component c in m.components.ToArray())
					{
						Awake(c);
					}
				}
			}
			return original is GameObject ? copy : map[original];
		}

		static void Allocate(GameObject original, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject copy = new GameObject(true);
			map[original] = copy;
			made.Add(copy);
			foreach (Component c in original.components)
			{
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = cc;
				copy.components.Add(cc);
			}
			foreach (Transform child in original.transform.children)
			{
				Allocate(child.gameObject, map, made);
			}
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields of game scripts are skipped even when marked SerializeField,
					// unlike Unity's Instantiate, which copies such fields.
					if (f.IsNotSerialized || (!engineType && !f.IsPublic) || !Serializable(f.FieldType))
					{
						continue;
					}
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
			if (from is GameObject g)
			{
				((GameObject)to).name = g.name;
			}
		}

		static bool Serializable(Type t)
		{
			return t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t) || UserSerializable(t)
				|| (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
		}

		// A [Serializable] class of the game or the engine (not a framework collection).
		static bool UserSerializable(Type t)
		{
			return t.IsSerializable && t.Assembly != typeof(object).Assembly;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			if (value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++)
				{
					copy.SetValue(CopyValue(a.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			if (UserSerializable(value.GetType()))
			{
				object copy = Activator.CreateInstance(value.GetType(), true);
				for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!f.IsNotSerialized)
						{
							f.SetValue(copy, CopyValue(f.GetValue(value), map));
						}
					}
				}
				return copy;
			}
			return value;
		}
	}
}
