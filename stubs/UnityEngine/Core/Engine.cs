// Stand-in for the engine's player loop: the driver the player and tests call (not part of the engine's API),
// with the object lists, build scopes, messages, Invoke, coroutines, frames and destruction behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly Stack<List<GameObject>> s_Scopes = new Stack<List<GameObject>>();
		static int s_PrefabDepth;
		static readonly Dictionary<int, Action> s_Scenes = new Dictionary<int, Action>();
		static readonly Dictionary<string, Func<GameObject>> s_PrefabBuilds = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<Object> s_Destroys = new List<Object>();
		static bool s_InFrame, s_PastEndOfFrame;
		static int s_PendingScene = -1;

		class InvokeEntry { public MonoBehaviour Owner; public string Name; public float Time; }

		// ---- the driver ----

		public static void RegisterScene(int index, Action build) { s_Scenes[index] = build; }
		public static void RegisterPrefab(string path, Func<GameObject> build) { s_PrefabBuilds[path] = build; s_Prefabs.Remove(path); }

		public static IEnumerable<GameObject> SceneObjects
		{
			get { return s_Objects.FindAll(go => !go.m_Destroyed); }
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.FrameStep);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void ApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }
		// As the engine ends: OnApplicationQuit, then every object is destroyed (OnDisable, OnDestroy).
		public static void ApplicationQuit()
		{
			Broadcast("OnApplicationQuit", null);
			DestroyRoots();
		}

		static void DestroyRoots()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && ReferenceEquals(go.transform.m_Parent, null)) DestroyNow(go);
		}

		static void Broadcast(string message, object value)
		{
			foreach (Component c in Snapshot())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.isActiveAndEnabled) Message(mb, message, value);
			}
		}

		/// <summary>
		/// Frames in this stub send Start, Update and OnGUI but never FixedUpdate or LateUpdate,
		/// and OnGUI goes out once a frame; Unity sends those too and may call OnGUI several times
		/// a frame, once per GUI event.
		/// </summary>
		public static void Frame()
		{
			s_InFrame = true;
			s_PastEndOfFrame = false;
			Time.Advance();
			List<Component> all = Snapshot();
			foreach (Component c in all)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Started || !mb.isActiveAndEnabled) continue;
				mb.m_Started = true;
				IEnumerator routine = Message(mb, "Start", null) as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine, null);
			}
			SendToStarted(all, "Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (Component c in all)
			{
				Animator a = c as Animator;
				if (a != null && a.isActiveAndEnabled) Guard(a, a.Tick);
			}
			SendToStarted(all, "OnGUI");
			s_PastEndOfFrame = true;
			RunCoroutines(true);
			List<Object> due = new List<Object>(s_Destroys);
			s_Destroys.Clear();
			foreach (Object o in due)
				if (Object.IsAlive(o)) DestroyNow(o);
			s_InFrame = false;
			if (s_PendingScene >= 0)
			{
				int scene = s_PendingScene;
				s_PendingScene = -1;
				LoadScene(scene);
			}
		}

		static void SendToStarted(List<Component> all, string message)
		{
			foreach (Component c in all)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_Started && mb.isActiveAndEnabled) Message(mb, message, null);
			}
		}

		// Every component of the live scene objects that has woken, in creation order.
		static List<Component> Snapshot()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && !go.m_Pending)
					foreach (Component c in go.m_Components)
						if (c.m_Awoken) list.Add(c);
			return list;
		}

		// ---- scenes, prefabs and build scopes ----

		internal static void LoadScene(int index)
		{
			if (s_InFrame) { s_PendingScene = index; return; }
			Action build;
			if (!s_Scenes.TryGetValue(index, out build)) { Debug.LogError("Scene " + index + " couldn't be loaded: it is not registered."); return; }
			DestroyRoots();
			s_Destroys.RemoveAll(o => !Object.IsAlive(o));
			InScope(() => { build(); return null; });
		}

		// Objects built inside a scope wake when the outermost scope ends, as a scene's objects all exist before any Awake.
		static GameObject InScope(Func<GameObject> build)
		{
			if (s_Scopes.Count > 0) return build();
			List<GameObject> scope = new List<GameObject>();
			s_Scopes.Push(scope);
			GameObject result;
			try { result = build(); }
			finally { s_Scopes.Pop(); }
			foreach (GameObject go in scope) go.m_Pending = false;
			foreach (GameObject go in scope)
				foreach (Component c in go.m_Components.ToArray())
					if (!go.m_Destroyed && go.activeInHierarchy) Wake(c);
			return result;
		}

		internal static void Register(GameObject go)
		{
			if (s_PrefabDepth > 0) { go.m_IsPrefab = true; return; }
			s_Objects.Add(go);
			if (s_Scopes.Count > 0) { go.m_Pending = true; s_Scopes.Peek().Add(go); }
		}

		internal static Object LoadResource(string path, Type type)
		{
			// Only GameObject and Object requests are served in this stub; any other type gives
			// null, whereas Unity's Resources.Load also loads other assets such as textures and
			// audio.
			if (type != typeof(Object) && type != typeof(GameObject)) return null;
			GameObject prefab;
			if (!s_Prefabs.TryGetValue(path, out prefab))
			{
				Func<GameObject> build;
				if (!s_PrefabBuilds.TryGetValue(path, out build)) return null;
				s_PrefabDepth++;
				try { prefab = build(); }
				finally { s_PrefabDepth--; }
				prefab.name = LastPart(path);
				prefab.m_PrefabPath = path;
				s_Prefabs[path] = prefab;
			}
			return prefab;
		}

		static string LastPart(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject go = comp != null ? comp.gameObject : original as GameObject;
			GameObject clone = InScope(() =>
			{
				// A prefab is rebuilt from its registered build function here, so changes made to
				// the loaded prefab object are not carried into the copy; Unity copies the prefab
				// object as it stands.
				GameObject c = go.m_PrefabPath != null ? s_PrefabBuilds[go.m_PrefabPath]() : CloneTree(go);
				c.name = go.name + "(Clone)";
				if (position.HasValue) c.transform.position = position.Value;
				if (rotation.HasValue) c.transform.rotation = rotation.Value;
				return c;
			});
			return comp != null ? clone.m_Components[go.m_Components.IndexOf(comp)] : (Object)clone;
		}

		// Copies a hierarchy: components copied field by field, references into the hierarchy pointed at the copy.
		static GameObject CloneTree(GameObject root)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> copies = new List<Component>();
			GameObject result = CloneNode(root, map, copies);
			foreach (Component c in copies)
			{
				// Every instance field declared by the component's own classes is copied here,
				// private and unserialized ones included, and lists, arrays and class objects that
				// hold no engine objects stay shared with the original; Unity's Instantiate copies
				// only serialized fields and gives the copy its own serialized lists and class
				// values.
				for (Type t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(c, Remap(f.GetValue(c), map));
				}
				c.EngineCloned();
			}
			return result;
		}

		static GameObject CloneNode(GameObject src, Dictionary<Object, Object> map, List<Component> copies)
		{
			GameObject dst = new GameObject(src.name, src.transform is RectTransform);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.tag = src.tag;
			dst.transform.CopyFrom(src.transform);
			dst.transform.m_GameObject = dst;
			map[src] = dst;
			map[src.transform] = dst.transform;
			for (int i = 1; i < src.m_Components.Count; i++)
			{
				Component c = (Component)src.m_Components[i].ShallowCopy();
				c.m_GameObject = dst;
				c.m_Awoken = false;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) mb.m_Started = false;
				dst.m_Components.Add(c);
				map[src.m_Components[i]] = c;
				copies.Add(c);
			}
			foreach (Transform child in src.transform.m_Children)
			{
				Transform ct = CloneNode(child.gameObject, map, copies).transform;
				ct.m_Parent = dst.transform;
				dst.transform.m_Children.Add(ct);
			}
			return dst;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : value; }
			Array a = value as Array;
			if (a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList l = value as IList;
			if (l != null && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in l) copy.Add(Remap(e, map));
				return copy;
			}
			return value;
		}

		// ---- waking, activation and destruction ----

		internal static void Wake(Component c)
		{
			if (c.m_Awoken || c.m_Destroyed) return;
			c.m_Awoken = true;
			Guard(c, c.EngineAwake);
			if (c.EngineEnabled && !c.m_Destroyed && c.gameObject.activeInHierarchy) Guard(c, c.EngineEnable);
		}

		// The object and its descendants that are active in the hierarchy, parents first.
		internal static List<GameObject> ActiveTree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			AddActive(root, list);
			return list;
		}
		static void AddActive(GameObject go, List<GameObject> list)
		{
			if (!go.m_ActiveSelf) return;
			list.Add(go);
			foreach (Transform t in go.transform.m_Children) AddActive(t.gameObject, list);
		}

		internal static void Activate(GameObject root)
		{
			foreach (GameObject go in ActiveTree(root))
			{
				if (go.m_IsPrefab || go.m_Pending || go.m_Destroyed) continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!go.activeInHierarchy) break;
					if (c.m_Destroyed) continue;
					if (!c.m_Awoken) Wake(c);
					else if (c.EngineEnabled) Guard(c, c.EngineEnable);
				}
			}
		}

		internal static void Deactivate(List<GameObject> tree)
		{
			foreach (GameObject go in tree)
			{
				if (go.m_IsPrefab || go.m_Pending || go.m_Destroyed) continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c.m_Awoken && c.EngineEnabled) Guard(c, c.EngineDisable);
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) StopCoroutines(mb, co => true);
				}
			}
		}

		internal static void ScheduleDestroy(Object obj) { s_Destroys.Add(obj); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				AddAll(go, tree);
				if (go.activeInHierarchy) Deactivate(ActiveTree(go));
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
						if (c.m_Awoken && !c.m_Destroyed) Guard(c, c.EngineDestroy);
				Transform p = go.transform.m_Parent;
				if (!ReferenceEquals(p, null)) p.m_Children.RemoveAll(t => ReferenceEquals(t, go.transform));
				foreach (GameObject g in tree)
				{
					g.m_Destroyed = true;
					foreach (Component c in g.m_Components) c.m_Destroyed = true;
				}
				s_Objects.RemoveAll(o => o.m_Destroyed);
				foreach (Coroutine co in s_Coroutines.ToArray())
					if (co.m_Owner.m_Destroyed) Finish(co);
			}
			else if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				if (comp.m_Awoken && comp.EngineEnabled && comp.gameObject.activeInHierarchy) Guard(comp, comp.EngineDisable);
				if (comp.m_Awoken) Guard(comp, comp.EngineDestroy);
				StopCoroutines(comp as MonoBehaviour, co => true);
				comp.gameObject.m_Components.RemoveAll(c => ReferenceEquals(c, comp));
				comp.m_Destroyed = true;
			}
			else obj.m_Destroyed = true;
		}

		static void AddAll(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.transform.m_Children) AddAll(t.gameObject, list);
		}

		// Every live, active scene object (type GameObject) or component of the type on one.
		internal static IEnumerable<Object> FindActive(Type type)
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components.ToArray())
					if (type.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
			}
		}

		// ---- messages ----

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) { found = m; break; }
			byName[name] = found;
			return found;
		}

		// Calls the behaviour's method of that name if it has one; an exception is logged. Returns what it returns.
		internal static object Message(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new object[] { value == null && pt.IsValueType ? Activator.CreateInstance(pt) : value };
			}
			try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		internal static void Guard(Object context, Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float time)
		{
			if (FindMethod(mb.GetType(), name) == null)
			{
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			s_Invokes.Add(new InvokeEntry { Owner = mb, Name = name, Time = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour mb) { s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, mb)); }

		// Game time has reached t (allowing for float steps of 1/60 s).
		static bool Due(float t) { return Time.time + 1e-4f >= t; }

		static void RunInvokes()
		{
			foreach (InvokeEntry i in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(i)) continue;
				if (!Object.IsAlive(i.Owner)) { s_Invokes.Remove(i); continue; }
				if (!Due(i.Time)) continue;
				s_Invokes.Remove(i);
				Message(i.Owner, i.Name, null);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = mb, m_Root = routine, m_Name = name };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
		{
			if (mb == null) return;
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (ReferenceEquals(co.m_Owner, mb) && match(co)) Finish(co);
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
		}

		// Runs the coroutine until it yields something to wait for, or ends.
		static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(co); return; }
				if (co.m_Done) return;
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				Coroutine waitFor = y as Coroutine;
				if (waitFor != null && waitFor.m_Done) continue;
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { co.m_Stack.Push(nested); continue; }
				co.m_Wait = y;
				co.m_ResumeFrame = Time.frameCount + 1;
				WaitForSeconds seconds = y as WaitForSeconds;
				if (seconds != null) co.m_ResumeTime = Time.time + seconds.m_Seconds;
				if (y is WaitForEndOfFrame && s_InFrame && !s_PastEndOfFrame) co.m_ResumeFrame = Time.frameCount;
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (!Object.IsAlive(co.m_Owner)) { Finish(co); continue; }
				if ((co.m_Wait is WaitForEndOfFrame) != endOfFrame || Time.frameCount < co.m_ResumeFrame) continue;
				if (co.m_Wait is WaitForSeconds && !Due(co.m_ResumeTime)) continue;
				Coroutine waitFor = co.m_Wait as Coroutine;
				if (waitFor != null && !waitFor.m_Done) continue;
				Step(co);
			}
		}
	}
}
