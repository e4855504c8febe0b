// Stand-in for the engine's GameObject: an object in the scene holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsPrefab;      // built for Resources.Load: not in the scene, gets no messages
		internal bool m_Pending;       // created in a build scope that has not ended yet
		internal bool m_DontDestroy;
		internal string m_PrefabPath;  // set on a prefab's root: Instantiate runs its build again
		Transform m_Transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			if (components != null)
				foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool isRectTransform)
		{
			this.name = name;
			Engine.Register(this);
			m_Transform = isRectTransform ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			if (value)
			{
				m_ActiveSelf = true;
				if (activeInHierarchy) Engine.Activate(this);
			}
			else
			{
				bool was = activeInHierarchy;
				List<GameObject> affected = was ? Engine.ActiveTree(this) : null;
				m_ActiveSelf = false;
				if (was) Engine.Deactivate(affected);
			}
		}

		// The engine swaps a plain Transform for a RectTransform when one is added.
		internal void UseRectTransform()
		{
			if (m_Transform is RectTransform) return;
			RectTransform rt = new RectTransform();
			rt.CopyFrom(m_Transform);
			rt.m_Parent = m_Transform.m_Parent;
			rt.m_Children = m_Transform.m_Children;
			foreach (Transform c in rt.m_Children) c.m_Parent = rt;
			if (!ReferenceEquals(rt.m_Parent, null)) rt.m_Parent.m_Children[rt.m_Parent.m_Children.IndexOf(m_Transform)] = rt;
			m_Components[0] = rt;
			m_Transform = rt;
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) || type == typeof(Transform)) { if (type == typeof(RectTransform)) UseRectTransform(); return m_Transform; }
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (!m_IsPrefab && !m_Pending && activeInHierarchy) Engine.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && IsAlive(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				if (c.GetType().Name == type && IsAlive(c)) return c;
			return null;
		}
		public Component[] GetComponents(Type type) { return Collect(type, false, true, false).ToArray(); }
		public T[] GetComponents<T>() { return Cast<T>(Collect(typeof(T), false, true, false)); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> l = Collect(type, true, includeInactive, true);
			return l.Count > 0 ? l[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(Collect(typeof(T), true, includeInactive, false)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Collect(type, true, includeInactive, false).ToArray(); }
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy) continue;
				Component c = t.m_GameObject.GetComponent(type);
				if (!ReferenceEquals(c, null)) return c;
			}
			return null;
		}

		List<Component> Collect(Type type, bool children, bool includeInactive, bool firstOnly)
		{
			List<Component> list = new List<Component>();
			CollectInto(this, type, children, includeInactive, firstOnly, list);
			return list;
		}
		static void CollectInto(GameObject go, Type type, bool children, bool includeInactive, bool firstOnly, List<Component> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components)
			{
				if (firstOnly && list.Count > 0) return;
				if (type.IsInstanceOfType(c) && IsAlive(c)) list.Add(c);
			}
			if (!children) return;
			foreach (Transform t in go.m_Transform.m_Children.ToArray())
				CollectInto(t.m_GameObject, type, true, includeInactive, firstOnly, list);
		}
		static T[] Cast<T>(List<Component> l)
		{
			T[] a = new T[l.Count];
			for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i];
			return a;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (Component c in m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (IsAlive(mb) && mb.isActiveAndEnabled) Engine.Message(mb, methodName, value);
			}
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.SceneObjects)
			{
				if (go.name != path[path.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = path.Length - 2;
				for (; i >= 0; i--)
				{
					t = t.m_Parent;
					if (ReferenceEquals(t, null) || t.name != path[i]) break;
				}
				if (i < 0 && (!name.StartsWith("/") || ReferenceEquals(t.m_Parent, null))) return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects)
				if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}
}
