// The host's side of the engine stand-in: what Unity's editor, scene files and device would do.
// Only the start (example/) and the tests call it; no script does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public static Action<string> Log = Console.WriteLine;
		public static string PrefsPath;

		// Resets the engine, reads the prefs file and builds the first scene; build makes a scene's objects by name.
		public static void Start(string[] buildOrder, Action<string> build, string scene)
		{
			Engine.Reset();
			Engine.buildOrder = buildOrder;
			Engine.builder = build;
			Time.timeScale = 1;
			Time.timeValue = Time.unscaled = 0;
			Random.generator = new System.Random(0);
			Input.axes.Clear(); Input.held.Clear(); Input.downNext.Clear(); Input.finger = null;
			PlayerPrefs.Load();
			Engine.LoadNow(scene);
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame();
		}

		public static GameObject Prefab(GameObject go) { Engine.MakePrefab(go); return go; }
		public static AudioClip Clip(string name, float length) { return new AudioClip { objectName = name, lengthValue = length }; }
		public static Texture2D Art(string name, int width, int height) { return new Texture2D(width, height) { objectName = name }; }
		public static void Animate(Animator animator, string clip, float length) { animator.clip = new AnimationClip { objectName = clip, lengthValue = length }; }
		public static void SetScreen(int width, int height, float dpi) { Screen.widthValue = width; Screen.heightValue = height; Screen.dpiValue = dpi; }

		// Input: an axis held at a value, a button held, a key or mouse button down for the next frame, one finger.
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void SetButton(string name, bool held)
		{
			if (held && Input.held.Add(name)) Input.downNext.Add(name);
			if (!held) Input.held.Remove(name);
		}
		public static void Key(string name) { Input.downNext.Add("key " + name); }
		public static void Click() { Input.downNext.Add("mouse 0"); }
		public static void Touch(float x, float y)
		{
			Input.fingerNext = Input.finger == null ? TouchPhase.Began : Input.fingerNext ?? TouchPhase.Moved;
			Input.finger = new Vector2(x, y);
		}
		public static void Lift() { if (Input.finger != null) Input.fingerNext = TouchPhase.Ended; }
		public static void Focus() { Engine.ToAll("OnApplicationFocus", true); }

		// What the host prints.
		public static IEnumerable<GameObject> ActiveObjects { get { return Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy).ToList(); } }
		public static IEnumerable<KeyValuePair<Rect, Texture>> Drawn { get { return GUI.drawn; } }
		public static int QualityLevel { get { return QualitySettings.level; } }
		public static IDictionary<string, object> Prefs { get { return PlayerPrefs.values; } }
		public static IDictionary<string, int> AnimatorIntegers(Animator animator) { return animator.integers; }
	}
}
