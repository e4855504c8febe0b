// Stand-in for the engine's GameObject: an object in the scene holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsPrefab;      // built for Resources.Load: not in the scene, gets no messages
		internal bool m_Pending;       // created in a build scope that has not ended yet
		internal string m_PrefabPath;  // set on a prefab's root: Instantiate runs its build again
		Transform m_Transform;

		/// <summary>
		/// Any string can be assigned here, unlike Unity, whose tag setter throws when the tag has
		/// not been defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool isRectTransform)
		{
			this.name = name;
			Engine.Register(this);
			m_Transform = isRectTransform ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
		}

		public Transform transform { get { return m_Transform; } }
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

		public T AddComponent<T>() where T : Component
		{
			Type type = typeof(T);
			if (type == typeof(RectTransform) || type == typeof(Transform)) { if (type == typeof(RectTransform)) UseRectTransform(); return (T)(Component)m_Transform; }
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (!m_IsPrefab && !m_Pending && activeInHierarchy) Engine.Wake(c);
			return (T)c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T && IsAlive(c)) return (T)(object)c;
			return default(T);
		}
		public T[] GetComponents<T>() { return Cast<T>(Collect(typeof(T), false, true)); }
		public T[] GetComponentsInChildren<T>() { return Cast<T>(Collect(typeof(T), true, false)); }

		List<Component> Collect(Type type, bool children, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInto(this, type, children, includeInactive, list);
			return list;
		}
		static void CollectInto(GameObject go, Type type, bool children, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components)
			{
				if (type.IsInstanceOfType(c) && IsAlive(c)) list.Add(c);
			}
			if (!children) return;
			foreach (Transform t in go.m_Transform.m_Children.ToArray())
				CollectInto(t.m_GameObject, type, true, includeInactive, list);
		}
		static T[] Cast<T>(List<Component> l)
		{
			T[] a = new T[l.Count];
			for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i];
			return a;
		}

		public void SendMessage(string methodName)
		{
			foreach (Component c in m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (IsAlive(mb) && mb.isActiveAndEnabled) Engine.Message(mb, methodName, null);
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
	}
}
