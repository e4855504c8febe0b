// Stand-in for the engine's Time: game time advanced by the stand-in's fixed frames.
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameStep = 1f / 60f;
		static float s_TimeScale = 1f;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }

		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }

		internal static void Advance()
		{
			frameCount++;
			deltaTime = FrameStep * s_TimeScale;
			time += deltaTime;
		}
	}
}
