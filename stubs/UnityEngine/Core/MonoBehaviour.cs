// Stand-in for the engine's MonoBehaviour: scripts that get messages, Invoke and coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		internal override void EngineAwake() { Engine.Message(this, "Awake", null); }
		internal override void EngineEnable() { Engine.Message(this, "OnEnable", null); }
		internal override void EngineDisable() { Engine.Message(this, "OnDisable", null); }
		internal override void EngineDestroy() { Engine.Message(this, "OnDestroy", null); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { Engine.CancelInvoke(this); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.m_Root == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.m_Name == methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }
	}
}
