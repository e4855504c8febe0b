// Stand-in for the engine's LayerMask (a bit mask).
namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }
	}
}
