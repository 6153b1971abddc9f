/*
 * Plays the game from standard input. Start registers the scene builders with PlayerLoop and loads
 * Splash, then Main passes each line to Run until input ends or the game quits. Run acts on the
 * first word: click and key advance one frame, wait advances many frames, axis sets a control
 * value without a frame, and show, get and prefs only print. Click and Get reach objects through
 * Find and their members by reflection through Method and Call.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ControlFreak2;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does what the Unity player does for the game: loads its scenes by name through the builders in
/// Scenes, runs the frames and turns typed commands into clicks, keys and axes.
/// </summary>
public static class Host {

	public static void Main () {
		Start ();
		string line;
		while ((line = Console.ReadLine ()) != null && Run (line)) {
		}
		PlayerPrefs.Save ();
	}

	public static void Start () {
		// Makes float.Parse and printed numbers use a dot as the decimal point, whatever the
		// machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		PlayerLoop.Builders ["Splash"] = Scenes.Splash;
		PlayerLoop.Builders ["Menu"] = Scenes.Menu;
		PlayerLoop.Builders ["Tutorial"] = Scenes.Tutorial;
		PlayerLoop.Builders ["Gameplay"] = Scenes.Gameplay;
		PlayerLoop.RealTime = 0;
		PlayerLoop.Load ("Splash");
	}

	/// <summary>
	/// Runs one command; false once the game has quit or the command was quit.
	/// </summary>
	public static bool Run (string line) {
		string[] w = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w.Length == 0 ? "" : w [0]) {
			case "":
				break;
			case "click":
				PlayerLoop.Frame (() => Click (w [1], w [2], w.Length > 3 ? w [3] : null));
				break;
			case "key":
				PlayerLoop.Press ((KeyCode)Enum.Parse (typeof (KeyCode), w [1]));
				PlayerLoop.Frame ();
				break;
			case "axis":
				// The words between the command and the last one form the axis name, so axis Mouse
				// X 0.5 sets Mouse X to 0.5. No frame runs.
				CF2Input.SetAxis (string.Join (" ", w, 1, w.Length - 2), float.Parse (w [w.Length - 1]));
				break;
			case "wait":
				// Seconds are rounded to whole frames: with a Step of 0.02, wait 1 runs 50 frames.
				// Zero or a negative number runs none, and the loop stops early once the game
				// quits.
				for (long n = (long)Math.Round (double.Parse (w [1]) / PlayerLoop.Step); n > 0 && !PlayerLoop.Quit; n--) {
					PlayerLoop.Frame ();
				}
				break;
			case "show":
				Show (w.Length > 1 ? w [1] : null);
				break;
			case "get":
				Get (w [1], w [2], w [3], w.Length > 4 ? w [4] : null);
				break;
			case "prefs":
				foreach (var kv in PlayerPrefs.Entries) {
					Console.WriteLine (kv.Key + " = " + kv.Value);
				}
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine ("Unknown command " + w [0] + "; commands: click, key, axis, wait, show, get, prefs, quit");
				break;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
			Console.WriteLine ("Bad command: " + line);
		}
		return !PlayerLoop.Quit;
	}

	/// <summary>
	/// The object of that name in the scene, an active one before an inactive one.
	/// </summary>
	public static GameObject Find (string name) {
		// OrderBy is stable and false sorts before true, so active matches come first, in scene
		// order; no match gives null.
		return PlayerLoop.Objects.Where (o => o.name == name).OrderBy (o => !o.activeInHierarchy).FirstOrDefault ();
	}

	static void Click (string objectName, string method, string arg) {
		GameObject o = Find (objectName);
		// A missing or inactive object yields no components; otherwise the first component that
		// has a matching public method is called, and the rest are skipped.
		foreach (MonoBehaviour b in o != null && o.activeInHierarchy ? o.GetComponents<MonoBehaviour> () : new MonoBehaviour[0]) {
			MethodInfo m = Method (b.GetType (), method, arg, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
			if (m != null) {
				Call (b, m, arg);
				return;
			}
		}
		Console.WriteLine ("No active " + objectName + " with " + method);
	}

	static void Get (string objectName, string component, string member, string arg) {
		GameObject o = Find (objectName);
		object target = component == "GameObject" ? o : o?.GetComponents<Component> ().FirstOrDefault (c => c.GetType ().Name == component);
		if (target == null) {
			Console.WriteLine ("No " + objectName + " with " + component);
			return;
		}
		Type t = target.GetType ();
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		FieldInfo f = t.GetField (member, all);
		PropertyInfo p = t.GetProperty (member, all);
		MethodInfo m = Method (t, member, arg, all);
		// A field wins over a property, and both win over a method, non-public ones included; when
		// none matches, the text no member and the name is printed as the value.
		object value = f != null ? f.GetValue (target) : p != null ? p.GetValue (target) : m != null ? Call (target, m, arg) : "no member " + member;
		Console.WriteLine (objectName + " " + component + " " + member + (arg == null ? "" : " " + arg) + " = " + Describe (value));
	}

	// The method of that name that takes no argument, or one when ARG is given.
	static MethodInfo Method (Type type, string name, string arg, BindingFlags flags) {
		// Overloads are told apart only by parameter count, and the first match wins.
		return type.GetMethods (flags).FirstOrDefault (x => x.Name == name && x.GetParameters ().Length == (arg == null ? 0 : 1));
	}

	// Calls it with ARG converted to the parameter's type, an int or a string.
	static object Call (object target, MethodInfo m, string arg) {
		// Text that does not parse as the parameter's type throws FormatException, which Run
		// reports.
		return PlayerLoop.Call (target, m, arg == null ? null : new[] { Convert.ChangeType (arg, m.GetParameters () [0].ParameterType) });
	}

	static string Describe (object value) {
		if (value is UnityEngine.Object u) {
			return u ? u.name : "null";
		}
		if (value is Array a) {
			return "[" + string.Join (", ", a.Cast<object> ().Select (Describe)) + "]";
		}
		return value == null ? "null" : Convert.ToString (value, CultureInfo.InvariantCulture);
	}

	static void Show (string under) {
		Console.WriteLine ("Scene " + SceneManager.GetActiveScene ().name + ", time scale " + Time.timeScale + ", skybox " + Describe (RenderSettings.skybox));
		// Without an argument the roots are shown; with one, every object of that name is shown,
		// root or not.
		foreach (GameObject o in PlayerLoop.Objects.Where (x => under == null ? x.transform.parent == null : x.name == under).ToList ()) {
			Show (o, 0);
		}
	}

	static void Show (GameObject o, int depth) {
		if (!o.activeInHierarchy) {
			return;
		}
		Text text = o.GetComponent<Text> ();
		Image image = o.GetComponent<Image> ();
		Console.WriteLine (new string (' ', 2 * depth) + o.name + " " + o.transform.position
			+ (text != null ? " \"" + text.text + "\"" : "") + (image != null ? " fill " + image.fillAmount.ToString ("F3") : ""));
		for (int i = 0; i < o.transform.childCount; i++) {
			Show (o.transform.GetChild (i).gameObject, depth + 1);
		}
	}
}
