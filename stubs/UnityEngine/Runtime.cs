// Stand-in for Unity's engine (UnityEngine, 4.x API), not the engine itself: time, screen, input,
// application and saved preferences, with the members the game's scripts call. The example sets the
// screen size and feeds the touch and the key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = 1f / 60;
		public static float time;
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		/// <summary>The one finger on the screen this frame, if any.</summary>
		public static TouchPhase? touch;
		/// <summary>The key released this frame, if any.</summary>
		public static KeyCode? key;
		public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
		public static Touch GetTouch(int index) { return new Touch { phase = touch.Value }; }
		public static bool GetKeyUp(KeyCode code) { return key == code; }
	}

	public enum SystemLanguage { English, Spanish, Catalan }

	public static class Application
	{
		public static bool quit;

		/// <summary>From LANG: es gives Spanish, ca Catalan, anything else English.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("es") ? SystemLanguage.Spanish : lang.StartsWith("ca") ? SystemLanguage.Catalan : SystemLanguage.English;
			}
		}

		/// <summary>The scene is loaded at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.levelToLoad = name; }
		public static void Quit() { quit = true; }
		public static void OpenURL(string url) { Console.WriteLine("open " + url); }
	}

	/// <summary>Kept in the plain file playerprefs.txt in the working folder, one key=value a line.</summary>
	public static class PlayerPrefs
	{
		const string file = "playerprefs.txt";
		static Dictionary<string, int> values = File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }
		static void Save() { File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value)); }
	}
}
