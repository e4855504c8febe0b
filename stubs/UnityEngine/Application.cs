// Stand-in for the engine's Application, SystemLanguage, NetworkReachability, PlayerPrefs, Debug and SystemInfo:
// a data folder from SOLITAIRE_DATA, Player.log there, player prefs in a JSON file there, and a plain device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum SystemLanguage { English = 10 }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		static string s_PersistentDataPath;

		/// <summary>
		/// The folder in SOLITAIRE_DATA, or player-data in the working folder; created on first use.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
				{
					s_PersistentDataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("SOLITAIRE_DATA") ?? "player-data");
					Directory.CreateDirectory(s_PersistentDataPath);
				}
				return s_PersistentDataPath;
			}
		}

		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static NetworkReachability internetReachability
		{
			get
			{
				return Environment.GetEnvironmentVariable("SOLITAIRE_OFFLINE") == "1"
					? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}

		public static void OpenURL(string url)
		{
			Debug.Log("[url] " + url);
		}
	}

	/// <summary>
	/// Kept in PlayerPrefs.json in the data folder, written on every change.
	/// </summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s_Store;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store Prefs
		{
			get
			{
				if (s_Store == null)
					s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return s_Store;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { int v; return Prefs.Ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return Prefs.Strings.TryGetValue(key, out v) ? v : defaultValue; }

		public static void SetInt(string key, int value) { Prefs.Ints[key] = value; Save(); }
		public static void SetString(string key, string value) { Prefs.Strings[key] = value; Save(); }

		public static void DeleteKey(string key) { Prefs.Ints.Remove(key); Prefs.Strings.Remove(key); Save(); }

		public static bool HasKey(string key)
		{
			return Prefs.Ints.ContainsKey(key) || Prefs.Strings.ContainsKey(key);
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
	}

	/// <summary>
	/// Appends a line to Player.log in the data folder; errors and exceptions also go to stderr.
	/// </summary>
	public static class Debug
	{
		static void Write(string prefix, object message, bool toStderr)
		{
			string line = prefix + message;
			File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), line + Environment.NewLine);
			if (toStderr)
				Console.Error.WriteLine(line);
		}

		public static void Log(object message) { Write("[log] ", message, false); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message, Object context) { Write("[warning] ", message, false); }
		public static void LogError(object message) { Write("[error] ", message, true); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Write("[exception] ", exception, true); }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in device"; } }
	}
}
