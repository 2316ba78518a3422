// The start's commands (README, The start): it feeds the input to the engine stand-in, runs the frames and prints.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Game
{
	/// <summary>
	/// Host.Start reads the prefs file, so the path is set before it. The 1280×720 screen at 160
	/// dpi is set before the first scene is built.
	/// </summary>
	public Game(string prefsPath, string scene)
	{
		Host.PrefsPath = prefsPath;
		Host.SetScreen(1280, 720, 160);
		Host.Start(Scenes.BuildOrder, Scenes.Build, scene);
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same under any locale. A malformed number throws
	/// FormatException and a missing word (null) throws ArgumentNullException; Do logs both as bad
	/// commands.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// One command a line; key, click, touch, lift and load play one frame, tap two (finger down, then up).
	public void Do(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Empty lines and lines whose first word starts with # do nothing.
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		string arg = w.Length > 1 ? w[1] : null;
		try
		{
			switch (w[0])
			{
				// Host.Run plays Math.Round(seconds × 60) frames: "run 0.3" plays 18, "run 0.017"
				// one and "run 0.005" none.
				case "run": Host.Run(Number(arg)); break;
				// A missing value word throws IndexOutOfRangeException, which is logged as a bad
				// command.
				case "axis": Host.SetAxis(arg, Number(w[2])); break;
				case "press": Host.SetButton(arg, true); break;
				case "release": Host.SetButton(arg, false); break;
				case "key": Host.Key(arg); Host.Run(1 / 60f); break;
				case "click": Host.Click(); Host.Run(1 / 60f); break;
				case "touch": Host.Touch(Number(arg), Number(w[2])); Host.Run(1 / 60f); break;
				case "lift": Host.Lift(); Host.Run(1 / 60f); break;
				case "tap": Tap(arg); break;
				case "focus": Host.Focus(); break;
				case "show": if (arg == null) ShowAll(); else Show(arg); break;
				case "prefs": foreach (var p in Host.Prefs) Host.Log("pref " + p.Key + " = " + p.Value); break;
				case "load": Application.LoadLevel(arg); Host.Run(1 / 60f); break;
				default: Host.Log("unknown command: " + line); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentNullException)
		{
			// Only these three exception types are caught; any other exception thrown during the
			// frames passes out of Do.
			Host.Log("bad command: " + line);
		}
	}

	void Tap(string name)
	{
		// Objects of that name without a GUITexture are skipped, so the first active one that has
		// one is used.
		GUITexture button = Host.ActiveObjects.Where(o => o.name == name).Select(o => o.GetComponent<GUITexture>()).FirstOrDefault(g => g != null);
		if (button == null) { Host.Log("no active GUITexture named " + name); return; }
		Rect r = button.GetScreenRect();
		// Touches the centre of the button's screen rectangle: x 100 and width 144 give x 172.
		Host.Touch(r.x + r.width / 2, r.y + r.height / 2);
		Host.Run(1 / 60f);
		// Lifting on the next frame lets scripts see the touch begin and end in two separate
		// frames.
		Host.Lift();
		Host.Run(1 / 60f);
	}

	static string Describe(GameObject o)
	{
		string s = o.name + " " + o.transform.position;
		GUIText text = o.GetComponent<GUIText>();
		GUITexture texture = o.GetComponent<GUITexture>();
		if (text != null) s += " text \"" + text.text + "\"";
		// Unity's bool test on the texture prints "none" for a missing or destroyed one.
		if (texture != null) s += " texture " + (texture.texture ? texture.texture.name : "none") + (texture.enabled ? "" : " (hidden)");
		return s;
	}

	void ShowAll()
	{
		Host.Log("scene " + Application.loadedLevelName + ", time " + Time.time.ToString("0.00") + ", timeScale " + Time.timeScale);
		foreach (GameObject o in Host.ActiveObjects) Host.Log("  " + Describe(o));
		// Counts draws per texture name, printing lines such as "drawn lives_bar x4".
		foreach (var group in Host.Drawn.GroupBy(d => d.Value.name)) Host.Log("  drawn " + group.Key + " x" + group.Count());
	}

	void Show(string name)
	{
		GameObject o = Host.ActiveObjects.FirstOrDefault(g => g.name == name);
		if (o == null) { Host.Log("no active object named " + name); return; }
		Host.Log(Describe(o) + " scale " + o.transform.localScale);
		foreach (Component c in o.GetComponents<Component>().Where(c => !(c is Transform)))
		{
			Type t = c.GetType();
			// Scripts list every instance field declared on their own class, private ones too but
			// not inherited ones. Engine components list only public fields.
			var fields = (c is MonoBehaviour ? t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) : t.GetFields())
				.Select(f => f.Name + "=" + Format(f.GetValue(c)));
			PropertyInfo enabled = t.GetProperty("enabled");
			// Where the type has an enabled property, its value goes first.
			if (enabled != null) fields = new[] { "enabled=" + enabled.GetValue(c) }.Concat(fields);
			if (c is Animator) fields = fields.Concat(Host.AnimatorIntegers((Animator)c).Select(p => p.Key + "=" + p.Value));
			Host.Log("  " + t.Name + ": " + string.Join(", ", fields));
		}
	}

	static string Format(object v)
	{
		UnityEngine.Object o = v as UnityEngine.Object;
		// The reference test comes first, then Unity's bool conversion, so a destroyed object
		// prints "destroyed" instead of its name.
		if (!ReferenceEquals(o, null)) return o ? o.name : "destroyed";
		if (v == null) return "null";
		if (v is float) return ((float)v).ToString("0.##", CultureInfo.InvariantCulture);
		// Collections print recursively in brackets; strings are left out because they are
		// IEnumerable of chars.
		if (v is IEnumerable && !(v is string)) return "[" + string.Join(" ", ((IEnumerable)v).Cast<object>().Select(Format)) + "]";
		return v.ToString();
	}
}
