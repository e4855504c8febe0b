// Stand-in for the engine's AnimationCurve: the player's curves have no keys, taken as the straight line value = time.
namespace UnityEngine
{
	public class AnimationCurve
	{
		public float Evaluate(float t) { return t; }
	}
}
