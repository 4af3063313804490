// Stand-in for the Unity engine's time, preferences, input, logging and application services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time => (float)now;
		internal static double now;
	}

	// Ints only; kept in the host's file when it names one.
	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();
		public static string file;

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value)
		{
			values[key] = value;
			if (file != null)
				File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
		/// <summary>
		/// Clears memory only and leaves the file as written until the next SetInt; Unity's
		/// DeleteAll removes the keys from saved preferences.
		/// </summary>
		public static void DeleteAll() => values.Clear();
		public static void Load(string path)
		{
			file = path;
			if (File.Exists(path))
				foreach (var line in File.ReadAllLines(path))
				{
					var pair = line.Split('=');
					values[pair[0]] = int.Parse(pair[1]);
				}
		}
	}

	public enum KeyCode { Escape }

	// Set by the host: presses last one frame, held buttons and axes until changed.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseDown;
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly HashSet<string> buttonsHeld = new HashSet<string>(), buttonsDown = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		/// <summary>
		/// Only button 0 can read true here; Unity also reports other mouse buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetButton(string name) => buttonsHeld.Contains(name) || buttonsDown.Contains(name);
		public static bool GetButtonDown(string name) => buttonsDown.Contains(name);
		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;

		internal static void EndFrame()
		{
			mouseDown = false;
			keysDown.Clear();
			buttonsDown.Clear();
		}
	}

	public static class Debug
	{
		public static Action<string> output = Console.WriteLine;
		public static void Log(object message) => output(message?.ToString());
		public static void LogException(Exception e) => output(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
	}

	public static class Application
	{
		public static bool quit;
		/// <summary>
		/// Only logs the URL, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			quit = true;
		}
	}

	public static class Gizmos
	{
		/// <summary>
		/// Logs the line instead of drawing it in the Scene view as Unity does.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to) => Debug.Log("Gizmos.DrawLine " + from + " -> " + to);
	}

	// Keeps parameters by name; the hash is the name's place in one shared list.
	public class Animator : Component
	{
		static readonly List<string> names = new List<string>();
		public readonly SortedDictionary<string, object> parameters = new SortedDictionary<string, object>();

		public static int StringToHash(string name)
		{
			if (!names.Contains(name))
				names.Add(name);
			return names.IndexOf(name);
		}
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
		public bool GetBool(int id) => GetBool(names[id]);
		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetBool(int id, bool value) => SetBool(names[id], value);
		public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0;
		// Damped: each call moves the value toward the target by deltaTime / dampTime of the gap.
		public void SetFloat(int id, float value, float dampTime, float deltaTime)
		{
			float now = GetFloat(names[id]);
			parameters[names[id]] = now + (value - now) * Math.Min(1, dampTime > 0 ? deltaTime / dampTime : 1);
		}
	}

	public class Animation : Component
	{
		public string played;
		public int plays;
		public void Play(string clip = "default")
		{
			played = clip;
			plays++;
		}
	}

	public class AudioSource : Component
	{
		public bool mute;
		public int plays;
		public void Play() => plays++;
	}
}
