// Stands in for Unity's device and app services: Application, Time, Screen, SystemInfo, Input, Debug, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }
	public enum SystemLanguage { English, French, Japanese, Korean, Spanish, ChineseSimplified, ChineseTraditional, German }
	public enum KeyCode { None, Escape }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isShowingSplashScreen;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static string temporaryCachePath = Path.Combine(Path.GetTempPath(), "game-cache");

		// What the game asked the device to open, and whether it asked to quit.
		public static readonly List<string> OpenedURLs = new List<string>();
		public static bool QuitRequested;

		public static void OpenURL(string url) { OpenedURLs.Add(url); Console.WriteLine("[OpenURL] " + url); }
		public static void Quit() { QuitRequested = true; Console.WriteLine("[Quit]"); }
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get { return Player.FrameTime; } }
		/// <summary>
		/// This is read-only and follows the frame time, while in Unity fixedDeltaTime is a
		/// settable fixed step that does not depend on the frame rate.
		/// </summary>
		public static float fixedDeltaTime { get { return Player.FrameTime; } }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		public static int width = 720, height = 1280;
		public static int sleepTimeout;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	/// <summary>
	/// The identifier is the same fixed string on every run, while Unity derives it from the
	/// device.
	/// </summary>
	public static class SystemInfo { public static string deviceUniqueIdentifier = "5f2c9a1e7b3d4c8a9e0f1a2b3c4d5e6f"; }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
	}

	// Kept in a plain text file under persistentDataPath, one "key<TAB>value" a line.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;
		static string s_Path;

		static Dictionary<string, string> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (s_Values != null && s_Path == path) return s_Values;
				s_Path = path;
				s_Values = new Dictionary<string, string>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) s_Values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				return s_Values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in s_Values) lines.Add(p.Key + "\t" + p.Value);
			File.WriteAllLines(s_Path, lines);
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static int GetInt(string key, int defaultValue = 0) { string v; int r; return Values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : defaultValue; }
		/// <summary>
		/// Each SetInt already rewrites the file, so Save has nothing to do, while Unity holds
		/// changes in memory until Save or a normal quit.
		/// </summary>
		public static void Save() { }
	}
}
