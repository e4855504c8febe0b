// Stand-in for the engine's SceneManager: loading a scene the player registered by index.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Inside a frame the scene changes when the frame ends, as the engine loads it on the next frame.
		public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex); }
	}
}
