// Stand-in for the Unity player itself: the scene table, the object registry and the frame loop (lifecycle calls,
// coroutines, Invoke, destruction, level loading) with simulated time. The Host program and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class StandIn
	{
		public static float FrameTime = 1f / 30f;
		public static bool QuitRequested;
		// Set by the host's start option: the player is a debug build.
		public static bool DebugBuild;
		public static readonly List<string> LogLines = new List<string>();
		public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();

		internal static bool s_BuildingAsset;
		static bool s_Deferred;
		static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Invocation> s_Invokes = new List<Invocation>();
		static readonly List<Object> s_ToDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_Timed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static int s_PendingLevel = -1;
		static bool s_PendingAdditive;
		static AsyncOperation s_PendingOp;
		static float s_FixedAccumulator;

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time;
		}

		// ---- scenes and assets, for the host ----

		public static void AddScene(string name, Action build) { Scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		public static int SceneIndex(string name) { return Scenes.FindIndex(s => s.Key == name); }

		public static void LoadScene(string name) { LoadNow(SceneIndex(name), false); }

		/// <summary>Builds objects as assets (prefabs): not in the scene, no lifecycle until instantiated.</summary>
		public static GameObject Asset(Func<GameObject> build)
		{
			bool old = s_BuildingAsset;
			s_BuildingAsset = true;
			try
			{
				return build();
			}
			finally
			{
				s_BuildingAsset = old;
			}
		}

		/// <summary>Puts an already made component (its fields set) on an object, as the scene file would.</summary>
		public static T Add<T>(GameObject go, T component) where T : Component
		{
			go.AttachComponent(component);
			Created(component);
			return component;
		}

		/// <summary>Clears every object and pending call, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject g in Roots())
				DestroyNow(g);
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_ToDestroy.Clear();
			s_Timed.Clear();
			s_PendingLevel = -1;
			s_PendingOp = null;
			QuitRequested = false;
			s_FixedAccumulator = 0f;
			Time.Reset();
			Random.seed = 0;
		}

		// ---- the frame loop ----

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !QuitRequested; i++)
				Frame();
		}

		public static void Run(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			while (Time.realtimeSinceStartup < end - 1e-4f && !QuitRequested)
				Frame();
		}

		public static void Frame()
		{
			Time.BeginFrame(FrameTime);
			s_FixedAccumulator += Time.deltaTime;
			while (Time.fixedDeltaTime > 0f && s_FixedAccumulator >= Time.fixedDeltaTime)
			{
				s_FixedAccumulator -= Time.fixedDeltaTime;
				Time.s_InFixed = true;
				Time.s_FixedTime += Time.fixedDeltaTime;
				Each("FixedUpdate", true);
				Physics.Simulate(Time.fixedDeltaTime);
				Resume(c => c.m_Wait is WaitForFixedUpdate);
				Time.s_InFixed = false;
			}
			// Start runs here after this frame's FixedUpdate steps, which skip any behaviour not
			// yet started, so a behaviour's first FixedUpdate comes one frame later. Unity calls
			// Start before the first FixedUpdate.
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Started && mb.m_Awoken && !mb.m_Destroyed && mb.isActiveAndEnabled)
				{
					mb.m_Started = true;
					if (Call(mb, "Start", null, out bool found) is IEnumerator e)
						StartCoroutine(mb, e);
				}
			Each("Update", true);
			RunInvokes();
			Resume(c => c.m_Wait == null ? Time.frameCount >= c.m_MinFrame
				: c.m_Wait is WaitForSeconds ? Time.time >= c.m_WaitUntil
				: c.m_Wait is Coroutine w ? w.m_Done
				: c.m_Wait is WWW www ? www.isDone
				: c.m_Wait is AsyncOperation op && op.isDone);
			Each("LateUpdate", true);
			GUI.BeginFrame();
			Each("OnGUI", false, GUI.BeginOnGUI);
			GUI.EndFrame();
			Resume(c => c.m_Wait is WaitForEndOfFrame);
			Input.EndFrame();
			for (int i = s_Timed.Count - 1; i >= 0; i--)
				if (Time.time >= s_Timed[i].Value)
				{
					s_ToDestroy.Add(s_Timed[i].Key);
					s_Timed.RemoveAt(i);
				}
			foreach (Object o in s_ToDestroy.ToArray())
				DestroyNow(o);
			s_ToDestroy.Clear();
			// A pending asynchronous load fakes its progress, adding 0.3 per frame. The scene
			// loads on the first frame whose progress is no longer below 0.9: starting from 0, the
			// steps are 0.3, 0.6 and 0.9, then the load happens on the fourth frame, whatever the
			// scene's size. Unity's progress follows the real loading instead.
			if (s_PendingOp != null && s_PendingLevel >= 0 && s_PendingOp.m_Progress < 0.9f)
				s_PendingOp.m_Progress += 0.3f;
			else if (s_PendingLevel >= 0)
				LoadNow(s_PendingLevel, s_PendingAdditive);
			PlayerPrefs.Flush();
		}

		static void Each(string method, bool needStart, Action before = null)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if ((mb.m_Started || !needStart) && mb.m_Awoken && !mb.m_Destroyed && mb.isActiveAndEnabled)
				{
					MethodInfo m = Find(mb.GetType(), method, 0);
					if (m != null)
					{
						before?.Invoke();
						Invoke(mb, m, null);
					}
				}
		}

		// ---- levels ----

		internal static void RequestLoad(int index, bool additive, AsyncOperation op)
		{
			if (index < 0 || index >= Scenes.Count)
			{
				Debug.LogError("Level couldn't be loaded because it is not in the scene table: " + index);
				return;
			}
			s_PendingLevel = index;
			s_PendingAdditive = additive;
			s_PendingOp = op;
		}

		static void LoadNow(int index, bool additive)
		{
			AsyncOperation op = s_PendingOp;
			s_PendingLevel = -1;
			s_PendingOp = null;
			if (!additive)
				foreach (GameObject g in Roots())
					if (!g.m_DontDestroy)
						DestroyNow(g);
			Application.s_LoadedLevel = index;
			Debug.Log("Loading scene " + index + " \"" + Scenes[index].Key + "\"");
			s_Deferred = true;
			try
			{
				Scenes[index].Value();
			}
			finally
			{
				s_Deferred = false;
			}
			foreach (GameObject root in Roots())
				foreach (GameObject g in Tree(root))
					if (g.activeInHierarchy)
						foreach (Component c in g.m_Components.ToArray())
							Loaded(c);
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Awoken && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
					Wake(mb);
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Awoken && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
					Call(mb, "OnLevelWasLoaded", index, out bool found);
			if (op != null)
			{
				op.m_Progress = 1f;
				op.m_Done = true;
			}
		}

		// ---- registry and lifecycle ----

		internal static void AddRoot(GameObject g)
		{
			if (!g.m_IsAsset && !s_Roots.Contains(g))
				s_Roots.Add(g);
		}

		internal static void RemoveRoot(GameObject g) { s_Roots.Remove(g); }

		public static List<GameObject> Roots() { return s_Roots.FindAll(g => !g.m_Destroyed); }

		public static List<GameObject> Tree(GameObject g)
		{
			List<GameObject> list = new List<GameObject>();
			AddTree(g.transform, list);
			return list;
		}

		static void AddTree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform c in t.m_Children)
				AddTree(c, list);
		}

		public static bool PathEndsWith(GameObject g, string[] path)
		{
			Transform t = g.transform;
			for (int i = path.Length - 1; i >= 0; i--, t = t.m_Parent)
				if (t == null || t.name != path[i])
					return false;
			return true;
		}

		internal static List<Object> FindAll(Type type, bool includeInactive)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject root in Roots())
				foreach (GameObject g in Tree(root))
				{
					if (!includeInactive && !g.activeInHierarchy)
						continue;
					if (type.IsInstanceOfType(g))
						list.Add(g);
					foreach (Component c in g.m_Components)
						if (type.IsInstanceOfType(c) && !c.m_Destroyed)
							list.Add(c);
				}
			return list;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in SafeTypes(a))
					if (t.Name == name && typeof(Component).IsAssignableFrom(t))
						return t;
			return null;
		}

		static Type[] SafeTypes(Assembly a)
		{
			try
			{
				return a.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return Array.FindAll(e.Types, t => t != null);
			}
		}

		internal static void Created(Component c)
		{
			if (!s_Deferred && !c.gameObject.m_IsAsset && c.gameObject.activeInHierarchy)
				Loaded(c);
			if (c is MonoBehaviour mb && !c.gameObject.m_IsAsset)
			{
				s_Behaviours.Add(mb);
				if (!s_Deferred && c.gameObject.activeInHierarchy)
					Wake(mb);
			}
		}

		// Play on awake, as Unity does for audio, particles and animations when their object loads.
		static void Loaded(Component c)
		{
			if (c is AudioSource a)
				a.OnLoaded();
			else if (c is ParticleSystem p)
				p.OnLoaded();
			else if (c is Animation an)
				an.OnLoaded();
		}

		static void Wake(MonoBehaviour mb)
		{
			mb.m_Awoken = true;
			Call(mb, "Awake", null, out bool found);
			if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
				Call(mb, "OnEnable", null, out found);
		}

		internal static void ActivationChanged(List<GameObject> tree, List<bool> before)
		{
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject g = tree[i];
				bool now = g.activeInHierarchy;
				if (g.m_IsAsset || now == before[i])
					continue;
				foreach (Component c in g.m_Components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.m_Destroyed)
						continue;
					if (now)
					{
						if (!mb.m_Awoken)
						{
							if (!s_Deferred)
								Wake(mb);
						}
						else if (mb.m_Enabled)
							Call(mb, "OnEnable", null, out bool found);
					}
					else if (mb.m_Awoken)
					{
						if (mb.m_Enabled)
							Call(mb, "OnDisable", null, out bool found);
						StopCoroutines(mb, co => true);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
				Call(mb, mb.m_Enabled ? "OnEnable" : "OnDisable", null, out bool found);
		}

		// ---- destruction ----

		internal static void DestroyAtEndOfFrame(Object o)
		{
			if (!s_ToDestroy.Contains(o))
				s_ToDestroy.Add(o);
		}

		internal static void DestroyLater(Object o, float time) { s_Timed.Add(new KeyValuePair<Object, float>(o, time)); }

		internal static void DestroyNow(Object o)
		{
			if (o.m_Destroyed)
				return;
			if (o is GameObject g)
			{
				List<GameObject> tree = Tree(g);
				foreach (GameObject t in tree)
					foreach (Component c in t.m_Components.ToArray())
						Finish(c, t.activeInHierarchy);
				Transform p = g.transform.m_Parent;
				if (p != null)
					p.m_Children.Remove(g.transform);
				s_Roots.Remove(g);
				foreach (GameObject t in tree)
				{
					t.m_Destroyed = true;
					foreach (Component c in t.m_Components)
						c.m_Destroyed = true;
				}
			}
			else if (o is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c)
			{
				Finish(c, c.gameObject.activeInHierarchy);
				c.gameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
			}
			else
				o.m_Destroyed = true;
		}

		static void Finish(Component c, bool active)
		{
			if (!(c is MonoBehaviour mb) || mb.m_Destroyed)
				return;
			if (mb.m_Awoken)
			{
				if (active && mb.m_Enabled)
					Call(mb, "OnDisable", null, out bool found);
				Call(mb, "OnDestroy", null, out bool found2);
			}
			StopCoroutines(mb, co => true);
			CancelInvoke(mb);
			s_Behaviours.Remove(mb);
		}

		// ---- Instantiate ----

		static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// An object that is neither a GameObject nor a component is copied field by field,
				// so any arrays and objects it holds are shared with the original, whereas Unity
				// gives a fully independent copy. Mesh and Material copies stay apart only because
				// those classes replace such members instead of changing them.
				Object copy = (Object)s_MemberwiseClone.Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, map);
			foreach (object o in map.Values)
				if (o is Component c && !(c is Transform))
					Remap(c, map);
			root.name = source.name + "(Clone)";
			if (position.HasValue)
				root.transform.position = position.Value;
			if (rotation.HasValue)
				root.transform.rotation = rotation.Value;
			foreach (GameObject g in Tree(root))
				foreach (Component c in g.m_Components.ToArray())
					if (!(c is Transform))
						Created(c);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject g, Dictionary<object, object> map)
		{
			GameObject n = new GameObject(g.name);
			n.tag = g.tag;
			n.layer = g.layer;
			n.m_ActiveSelf = g.m_ActiveSelf;
			n.transform.localPosition = g.transform.localPosition;
			n.transform.localRotation = g.transform.localRotation;
			n.transform.localScale = g.transform.localScale;
			map[g] = n;
			map[g.transform] = n.transform;
			foreach (Component c in g.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				// Unity's Instantiate copies only serialized fields and leaves the others at their
				// initial values. This memberwise copy takes every field, private and
				// non-serialized ones too. Remap then points the fields that reach into the copied
				// tree at their copies.
				Component copy = (Component)s_MemberwiseClone.Invoke(c, null);
				copy.NewIdentity();
				if (copy is MonoBehaviour mb)
				{
					mb.m_Awoken = false;
					mb.m_Started = false;
				}
				n.AttachComponent(copy);
				map[c] = copy;
			}
			foreach (Transform child in g.transform.m_Children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				RemoveRoot(cc);
				cc.transform.m_Parent = n.transform;
				n.transform.m_Children.Add(cc.transform);
			}
			return n;
		}

		static void Remap(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v == null || f.IsInitOnly && !(v is Array))
						continue;
					if (v is Object o)
					{
						if (map.TryGetValue(o, out object n))
							f.SetValue(c, n);
					}
					else if (v is Array a)
					{
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length && a.Rank == 1; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out object n))
								copy.SetValue(n, i);
						f.SetValue(c, copy);
					}
					else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						IList copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list)
							copy.Add(e is Object eo && map.TryGetValue(eo, out object n) ? n : e);
						f.SetValue(c, copy);
					}
				}
		}

		// ---- reflection calls ----

		static MethodInfo Find(Type type, string name, int args)
		{
			string key = type.FullName + "|" + name + "|" + args;
			if (s_Methods.TryGetValue(key, out MethodInfo found))
				return found;
			MethodInfo m = null;
			for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == args)
					{
						m = mi;
						break;
					}
			s_Methods[key] = m;
			return m;
		}

		internal static object Call(Object target, string name, object arg, out bool found)
		{
			MethodInfo m = arg != null ? Find(target.GetType(), name, 1) ?? Find(target.GetType(), name, 0)
				: Find(target.GetType(), name, 0) ?? Find(target.GetType(), name, 1);
			found = m != null;
			if (m == null)
				return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			return Invoke(target, m, args);
		}

		static object Invoke(Object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static bool Send(GameObject g, string method, object value)
		{
			if (!g.activeInHierarchy)
				return false;
			bool any = false;
			foreach (Component c in g.m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed)
				{
					Call(c, method, value, out bool found);
					any |= found;
				}
			return any;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_Routine = routine, m_Owner = owner };
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || c.m_Done)
			{
				c.m_Done = true;
				s_Coroutines.Remove(c);
				return;
			}
			object y = c.m_Routine.Current;
			c.m_Wait = y is YieldInstruction || y is WWW ? y : null;
			c.m_MinFrame = Time.frameCount + 1;
			if (y is WaitForSeconds ws)
				c.m_WaitUntil = Time.time + ws.m_Seconds;
		}

		static void Resume(Predicate<Coroutine> ready)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (!c.m_Done && !c.m_Owner.m_Destroyed && ready(c))
					Step(c);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (c.m_Owner == (object)owner && which(c))
				{
					c.m_Done = true;
					s_Coroutines.Remove(c);
				}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour target, string method, float time)
		{
			s_Invokes.Add(new Invocation { target = target, method = method, time = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour target)
		{
			s_Invokes.RemoveAll(i => i.target == (object)target);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in s_Invokes.ToArray())
			{
				if (i.target.m_Destroyed)
				{
					s_Invokes.Remove(i);
					continue;
				}
				if (Time.time < i.time || !s_Invokes.Contains(i))
					continue;
				s_Invokes.Remove(i);
				Call(i.target, i.method, null, out bool found);
			}
		}

		internal static void Quit()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Awoken && !mb.m_Destroyed)
					Call(mb, "OnApplicationQuit", null, out bool found);
			PlayerPrefs.Flush();
			QuitRequested = true;
		}
	}
}
