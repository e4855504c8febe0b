// Stand-in for the engine's Resources, TextAsset and ScriptableObject: assets the player registers by path.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) { return Engine.LoadResource(path, systemTypeInstance); }
		public static T Load<T>(string path) where T : Object { return (T)Engine.LoadResource(path, typeof(T)); }
	}

	public class TextAsset : Object
	{
		readonly string m_Text;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Text = text; }
		public string text { get { return m_Text; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text); } }
		public override string ToString() { return m_Text; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
	}
}
