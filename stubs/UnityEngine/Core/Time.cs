// Stand-in for the engine's Time: game time advanced by the stand-in's fixed frames.
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameStep = 1f / 60f;
		static float s_TimeScale = 1f;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		internal static float levelLoadTime;

		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = FrameStep;
			unscaledTime += FrameStep;
			deltaTime = FrameStep * s_TimeScale;
			time += deltaTime;
		}
	}
}
