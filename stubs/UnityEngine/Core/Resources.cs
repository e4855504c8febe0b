// Stand-in for the engine's Resources and TextAsset: assets the player registers by path.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) { return Engine.LoadResource(path, systemTypeInstance); }
		public static T Load<T>(string path) where T : Object { return (T)Engine.LoadResource(path, typeof(T)); }
	}

	// No text is registered: Resources.Load<TextAsset> finds none.
	public class TextAsset : Object
	{
		public string text { get; }
	}
}
