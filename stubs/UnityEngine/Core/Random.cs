// Stand-in for the engine's Random (its own seedable generator).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random();

		public static void InitState(int seed) { s_Random = new System.Random(seed); }

		public static float value { get { return (float)s_Random.NextDouble(); } }

		// Max exclusive for ints.
		public static int Range(int min, int max) { return min >= max ? min : s_Random.Next(min, max); }

		// Max inclusive for floats.
		public static float Range(float min, float max) { return min + (max - min) * (float)s_Random.NextDouble(); }
	}
}
