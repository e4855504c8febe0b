// Stand-in for the engine's Object: the base of every engine object (name, Instantiate, Destroy, Find).
namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xl = IsAlive(x), yl = IsAlive(y);
			if (!xl || !yl) return xl == yl;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !IsAlive(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Instantiate(original, position, rotation); }

		public static void Destroy(Object obj) { if (IsAlive(obj)) Engine.ScheduleDestroy(obj); }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in Engine.FindActive(typeof(T))) return (T)o;
			return null;
		}
	}
}
