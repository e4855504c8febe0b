// Stand-in for the engine's Component and Behaviour: parts attached to a GameObject.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }

		/// <summary>
		/// Only the name is passed on in this stub; Unity also has overloads taking a value and
		/// SendMessageOptions.
		/// </summary>
		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }

		// Hooks the stand-in calls when the component wakes, is enabled or disabled, and is destroyed.
		internal virtual void EngineAwake() { }
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
		internal virtual void EngineDestroy() { }
		internal virtual void EngineCloned() { }
		internal virtual bool EngineEnabled { get { return true; } }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_Awoken && IsAlive(this) && m_GameObject.activeInHierarchy)
				{
					if (value) Engine.Guard(this, EngineEnable);
					else Engine.Guard(this, EngineDisable);
				}
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && m_Awoken && IsAlive(this) && m_GameObject.activeInHierarchy; } }
		internal override bool EngineEnabled { get { return m_Enabled; } }
	}
}
