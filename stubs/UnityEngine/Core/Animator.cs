// Stand-in for the engine's Animator and its controller: named states with StateMachineBehaviours and
// transitions on triggers, ints or none (a clip that has played); no animation is sampled.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_EnterTime;
		/// <summary>
		/// In this stub every state is one second long and normalizedTime counts seconds since the
		/// state was entered; Unity takes both from the state's clip, so there normalizedTime
		/// advances in clip lengths.
		/// </summary>
		public float length { get { return 1f; } }
		public float normalizedTime { get { return m_Name == null ? 0f : Time.time - m_EnterTime; } }
		public bool IsName(string name) { return m_Name != null && (name == m_Name || name == "Base Layer." + m_Name); }
	}

	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	// Built in code by the player (the stand-in's way to author a controller; see the brief).
	public class RuntimeAnimatorController : Object
	{
		internal class StateDef { public string Name; public StateMachineBehaviour[] Behaviours; }
		internal class TransitionDef { public string From, To; public int Parameter; public int Kind; public int Value; } // Kind: 0 none, 1 trigger, 3 int

		internal readonly List<StateDef> m_States = new List<StateDef>();
		internal readonly List<TransitionDef> m_Transitions = new List<TransitionDef>();

		public RuntimeAnimatorController State(string name, params StateMachineBehaviour[] behaviours)
		{
			m_States.Add(new StateDef { Name = name, Behaviours = behaviours });
			return this;
		}
		public RuntimeAnimatorController Transition(string from, string to) { return Add(from, to, null, 0, 0); }
		public RuntimeAnimatorController Transition(string from, string to, string trigger) { return Add(from, to, trigger, 1, 1); }
		public RuntimeAnimatorController Transition(string from, string to, string parameter, int value) { return Add(from, to, parameter, 3, value); }

		RuntimeAnimatorController Add(string from, string to, string parameter, int kind, int value)
		{
			m_Transitions.Add(new TransitionDef { From = from, To = to, Parameter = parameter == null ? 0 : ParameterHash(parameter), Kind = kind, Value = value });
			return this;
		}

		// A parameter given as the text of its hash (from Animator.StringToHash) is taken as that hash.
		static int ParameterHash(string parameter)
		{
			int hash;
			return int.TryParse(parameter, out hash) ? hash : Animator.StringToHash(parameter);
		}

		internal StateDef Find(string name) { return m_States.Find(s => s.Name == name); }
	}

	public class Animator : Behaviour
	{
		Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
		RuntimeAnimatorController m_Controller;
		RuntimeAnimatorController.StateDef m_State;
		int m_EnterFrame;
		float m_EnterTime;

		/// <summary>
		/// Has no effect in this stub; in Unity it lets the clips' root motion move the object.
		/// </summary>
		public bool applyRootMotion;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; m_State = null; }
		}

		public static int StringToHash(string name)
		{
			// FNV-1a: stable across runs.
			uint h = 2166136261;
			foreach (char c in name) { h ^= c; h *= 16777619; }
			return (int)h;
		}

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { m_Parameters[id] = true; }
		/// <summary>
		/// Bools are stored but no transition here tests them, so SetBool never changes state in
		/// this stub, whereas Unity's controllers can transition on bools.
		/// </summary>
		public void SetBool(string name, bool value) { m_Parameters[StringToHash(name)] = value; }
		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { m_Parameters[id] = value; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			// Before its first frame an animator is already in its entry state, as the engine's is from OnEnable.
			RuntimeAnimatorController.StateDef s = m_State ?? (m_Controller == null || m_Controller.m_States.Count == 0 ? null : m_Controller.m_States[0]);
			return new AnimatorStateInfo { m_Name = s == null ? null : s.Name, m_EnterTime = m_EnterTime };
		}

		internal override void EngineDisable() { m_State = null; }
		internal override void EngineCloned() { m_Parameters = new Dictionary<int, object>(m_Parameters); m_State = null; }

		// One frame: enter the entry state, or take the first transition whose condition holds.
		internal void Tick()
		{
			if (m_Controller == null || m_Controller.m_States.Count == 0) return;
			if (m_State == null) { Enter(m_Controller.m_States[0]); return; }
			RuntimeAnimatorController.TransitionDef taken = Pick("Any") ?? Pick(m_State.Name);
			if (taken == null)
			{
				AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
				foreach (StateMachineBehaviour b in m_State.Behaviours) Engine.Guard(this, () => b.OnStateUpdate(this, info, 0));
				return;
			}
			if (taken.Kind == 1) m_Parameters[taken.Parameter] = false;
			RuntimeAnimatorController.StateDef next = m_Controller.Find(taken.To);
			Call(m_State, false);
			if (next != null && IsAlive(this)) Enter(next);
		}

		RuntimeAnimatorController.TransitionDef Pick(string from)
		{
			foreach (RuntimeAnimatorController.TransitionDef t in m_Controller.m_Transitions)
			{
				if (t.From != from || (from == "Any" && t.To == m_State.Name)) continue;
				object v;
				m_Parameters.TryGetValue(t.Parameter, out v);
				switch (t.Kind)
				{
					// A transition with no condition is taken on any frame after entry, without
					// waiting for an exit time as Unity does.
					case 0: if (Time.frameCount > m_EnterFrame) return t; break;
					case 1: if ((v is bool && (bool)v) == (t.Value == 1)) return t; break;
					case 3: if ((v is int ? (int)v : 0) == t.Value) return t; break;
				}
			}
			return null;
		}

		void Enter(RuntimeAnimatorController.StateDef s)
		{
			m_State = s;
			m_EnterFrame = Time.frameCount;
			m_EnterTime = Time.time;
			Call(s, true);
		}

		void Call(RuntimeAnimatorController.StateDef s, bool enter)
		{
			AnimatorStateInfo info = new AnimatorStateInfo { m_Name = s.Name, m_EnterTime = m_EnterTime };
			foreach (StateMachineBehaviour b in s.Behaviours)
				Engine.Guard(this, () => { if (enter) b.OnStateEnter(this, info, 0); else b.OnStateExit(this, info, 0); });
		}
	}
}
