// Stand-in for the engine's SceneManager: loading a scene the player registered by index.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal int m_Index;
		public int buildIndex { get { return m_Index; } }
		public string name { get { return "Scene" + m_Index; } }
		public bool IsValid() { return m_Index >= 0; }
	}

	public static class SceneManager
	{
		// Inside a frame the scene changes when the frame ends, as the engine loads it on the next frame.
		public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex); }
		public static Scene GetActiveScene() { return new Scene { m_Index = Engine.s_CurrentScene }; }
	}
}
