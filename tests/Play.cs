using System.IO;
using System.Linq;
using ControlFreak2;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, with the given saved preferences and nothing else, and keeps
/// what it prints.
/// </summary>
static class Play {
	public static StringWriter Log;

	public static void Begin (string scene, params (string key, int value)[] prefs) {
		PlayerPrefs.DeleteAll ();
		foreach ((string key, int value) in prefs) {
			PlayerPrefs.SetInt (key, value);
		}
		PlayerPrefs.Save ();
		Time.timeScale = 1f;
		MenuController.nextpressed = false;
		PlayerLoop.Quit = false;
		PlayerLoop.Exceptions.Clear ();
		foreach (string axis in new[] { "Vertical", "Horizontal", "Mouse X", "Mouse Y" }) {
			CF2Input.SetAxis (axis, 0);
		}
		Log = new StringWriter ();
		System.Console.SetOut (Log);
		Host.Start ();
		if (scene != "Splash") {
			PlayerLoop.Load (scene);
		}
	}

	// Straight into a level with the tutorial and the level 1 instructions already seen, as the menu
	// leads there; one frame runs.
	public static GameManager Level (int level, params (string, int)[] more) {
		Begin ("Gameplay", new[] { ("UserLevel", level), ("UnlockedLevels", level), ("GameCoins", 10000), ("Tutorial", 1), ("playfirst", 1), ("WeatherMode", 1) }.Concat (more).ToArray ());
		Run ("wait 0.02");
		return GameManager.Instance;
	}

	public static void Run (params string[] commands) {
		foreach (string c in commands) {
			Host.Run (c);
		}
	}

	public static GameObject Find (string name) { return Host.Find (name); }

	public static GameObject[] FindAll (string name) { return PlayerLoop.Objects.Where (o => o.name == name).ToArray (); }

	public static bool Shown (string name) { return Host.Find (name).activeInHierarchy; }

	public static string Printed { get { return Log.ToString (); } }
}
