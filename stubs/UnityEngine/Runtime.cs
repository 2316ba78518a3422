// Stand-in for Unity 4's static services: Time, Input, Screen, Application, PlayerPrefs, QualitySettings, WWW.
// What they read (input, screen size, the prefs file) is set by the host through Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeValue, unscaled;
		static float deltaTimeValue;
		public static float timeScale = 1;
		public static float deltaTime { get { return deltaTimeValue; } }
		public static float time { get { return (float)timeValue; } }
		/// <summary>
		/// Each call steps time by a fixed sixtieth of a second, so deltaTime is always timeScale /
		/// 60. Unity instead measures the real time between frames.
		/// </summary>
		internal static void Advance()
		{
			unscaled += 1 / 60.0;
			deltaTimeValue = timeScale / 60f;
			timeValue += deltaTimeValue;
		}
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		internal Vector2 positionValue;
		internal TouchPhase phaseValue;
		public Vector2 position { get { return positionValue; } }
		public TouchPhase phase { get { return phaseValue; } }
		/// <summary>
		/// Always 0 in this stub, unlike Unity, which gives each finger on the screen its own id.
		/// </summary>
		public int fingerId { get { return 0; } }
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> held = new HashSet<string>();
		internal static readonly HashSet<string> downNext = new HashSet<string>();
		static HashSet<string> down = new HashSet<string>();
		internal static Vector2? finger;
		internal static TouchPhase? fingerNext;
		static Touch[] touches = new Touch[0];

		internal static void BeginFrame()
		{
			down = new HashSet<string>(downNext);
			downNext.Clear();
			touches = finger == null ? new Touch[0] : new[] { new Touch { positionValue = finger.Value, phaseValue = fingerNext ?? TouchPhase.Stationary } };
			fingerNext = null;
		}

		internal static void EndFrame()
		{
			if (touches.Length > 0 && touches[0].phase == TouchPhase.Ended && fingerNext == null) finger = null;
		}

		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		public static bool GetKeyDown(string name) { return down.Contains("key " + name); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse " + button); }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Screen
	{
		internal static int widthValue = 1280, heightValue = 720;
		internal static float dpiValue = 160;
		public static int width { get { return widthValue; } }
		public static int height { get { return heightValue; } }
		public static float dpi { get { return dpiValue; } }
	}

	public static class Application
	{
		internal static string loadedLevelNameValue = "";
		public static string loadedLevelName { get { return loadedLevelNameValue; } }
		public static int loadedLevel { get { return Array.IndexOf(Engine.buildOrder, loadedLevelNameValue); } }

		public static void LoadLevel(string name)
		{
			if (Array.IndexOf(Engine.buildOrder, name) < 0)
				Host.Log("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			else Engine.pendingLevel = name;
		}

		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Engine.buildOrder.Length)
				Host.Log("Level '' (" + index + ") couldn't be loaded because it has not been added to the build settings.");
			else Engine.pendingLevel = Engine.buildOrder[index];
		}

		/// <summary>
		/// Only logs the URL, whereas Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Host.Log("open URL: " + url); }
	}

	public static class QualitySettings
	{
		internal static int level = 1;
		/// <summary>
		/// Stores the index and ignores applyExpensiveChanges, while Unity applies that level's
		/// settings.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}

	public class WWW
	{
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	// Kept in a file (Host.PrefsPath) that Save writes and the next start reads.
	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }

		public static void Save()
		{
			if (Host.PrefsPath != null)
				File.WriteAllLines(Host.PrefsPath, values.Select(p => (p.Value is int ? "int" : "string") + "\t" + p.Key + "\t" + p.Value));
		}

		internal static void Load()
		{
			values.Clear();
			if (Host.PrefsPath == null || !File.Exists(Host.PrefsPath)) return;
			foreach (string[] parts in File.ReadAllLines(Host.PrefsPath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
				values[parts[1]] = parts[0] == "int" ? (object)int.Parse(parts[2]) : parts[2];
		}
	}
}
