// Stand-in for the Unity player's frame loop and scene loading (UnityEngine, UnityEngine.SceneManagement):
// the host registers a builder per scene name and runs frames; here the scripts get their messages,
// Invoke, coroutines, delayed Destroy and trigger contacts. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class PlayerLoop {
		// One frame, in seconds of unscaled time.
		public const float Step = 0.02f;

		public static Dictionary<string, Action> Builders = new Dictionary<string, Action> ();
		// Every exception a script callback threw, kept for the tests.
		public static List<Exception> Exceptions = new List<Exception> ();
		public static bool Quit;
		public static double RealTime;

		internal static string scene = "", pending;
		internal static double time, fixedTime;
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Pending> invokes = new List<Pending> ();
		static List<Pending> routines = new List<Pending> (), doomed = new List<Pending> ();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
		static HashSet<string> reported = new HashSet<string> ();
		static bool building;
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo> ();

		internal class Pending {
			public MonoBehaviour target;
			public string name;
			public IEnumerator routine;
			public GameObject victim;
			public double due;
		}

		public static IEnumerable<GameObject> Objects { get { return objects; } }

		public static void Press (KeyCode key) { Input.down.Add (key); }

		// Drops the old scene's objects, runs the builder for the name, then wakes what is active.
		public static void Load (string name) {
			if (!Builders.TryGetValue (name, out Action build)) {
				Debug.LogError ("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject o in objects) {
				o.destroyed = true;
			}
			objects.Clear ();
			invokes.Clear ();
			routines.Clear ();
			doomed.Clear ();
			touching.Clear ();
			reported.Clear ();
			RenderSettings.skybox = null;
			scene = name;
			Console.WriteLine ("Scene " + name + " loaded at " + RealTime.ToString ("F2") + " s");
			building = true;
			build ();
			building = false;
			foreach (GameObject o in objects.ToList ()) {
				if (o.transform.parent == null && o.activeInHierarchy) {
					Wake (o);
				}
			}
		}

		// One frame; input, such as a button's click, comes before the updates. What wakes during the
		// frame starts before the updates too.
		public static void Frame (Action input = null) {
			Start ();
			input?.Invoke ();
			for (fixedTime += Step * Time.timeScale; fixedTime >= Step - 1e-6; fixedTime -= Step) {
				SendAll ("FixedUpdate");
				Triggers ();
			}
			Start ();
			SendAll ("Update");
			foreach (Pending p in invokes.Where (Due).OrderBy (p => p.due).ToList ()) {
				invokes.Remove (p);
				if (p.target) {
					Call (p.target, Method (p.target.GetType (), p.name, 0), null);
				}
			}
			foreach (Pending p in routines.Where (Due).ToList ()) {
				routines.Remove (p);
				if (p.target && p.target.gameObject.activeInHierarchy) {
					Resume (p);
				}
			}
			SendAll ("LateUpdate");
			Input.down.Clear ();
			foreach (Pending p in doomed.Where (Due).ToList ()) {
				doomed.Remove (p);
				Kill (p.victim, true);
			}
			time += Step * Time.timeScale;
			if (pending != null) {
				string next = pending;
				pending = null;
				Load (next);
			}
			RealTime += Step;
		}

		static void Start () {
			foreach (Behaviour b in Behaviours ()) {
				if (b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy) {
					b.started = true;
					Send (b, "Start");
				}
			}
		}

		static bool Due (Pending p) { return p.due <= time + 1e-6; }

		static List<Behaviour> Behaviours () { return objects.SelectMany (o => o.components.OfType<Behaviour> ()).ToList (); }

		static void SendAll (string message) {
			foreach (Behaviour b in Behaviours ()) {
				if (b.started && b.enabled && b.gameObject.activeInHierarchy) {
					Send (b, message);
				}
			}
		}

		// Awake the first time, then OnEnable each time an object becomes active.
		internal static void Wake (GameObject o) {
			if (building) {
				return;
			}
			foreach (Component c in o.components.ToList ()) {
				Wake (c);
			}
			foreach (Transform child in o.transform.children.ToList ()) {
				if (child.gameObject.activeSelf) {
					Wake (child.gameObject);
				}
			}
		}

		internal static void Wake (Component c) {
			if (building || !(c is Behaviour b)) {
				return;
			}
			if (!b.awoken) {
				b.awoken = true;
				Send (b, "Awake");
			}
			if (b.enabled) {
				Send (b, "OnEnable");
			}
		}

		internal static void Send (Behaviour b, string message, object arg = null) {
			MethodInfo m = Method (b.GetType (), message, arg == null ? 0 : 1);
			if (m != null) {
				Call (b, m, arg == null ? null : new[] { arg });
			}
		}

		static MethodInfo Method (Type type, string name, int arity) {
			if (!methods.TryGetValue ((type, name, arity), out MethodInfo m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType) {
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length == arity);
				}
				methods [(type, name, arity)] = m;
			}
			return m;
		}

		// An exception in a script is logged, once for each place and kind in a scene, and kept; the
		// frame goes on.
		public static object Call (object target, MethodInfo m, object[] args) {
			try {
				return m.Invoke (target, args);
			} catch (TargetInvocationException e) {
				Exception x = e.InnerException;
				Exceptions.Add (x);
				string where = target.GetType ().Name + "." + m.Name;
				if (reported.Add (where + x.GetType ().Name)) {
					Console.WriteLine ("Exception in " + where + ": " + x.GetType ().Name + ": " + x.Message);
				}
				return null;
			}
		}

		internal static void Invoke (MonoBehaviour target, string name, float delay) {
			if (Method (target.GetType (), name, 0) == null) {
				Debug.LogError ("Trying to Invoke method: " + target.GetType ().Name + "." + name + " couldn't be called.");
				return;
			}
			invokes.Add (new Pending { target = target, name = name, due = time + delay });
		}

		internal static void StartCoroutine (MonoBehaviour target, string name) {
			MethodInfo m = Method (target.GetType (), name, 0);
			if (m == null) {
				Debug.LogError ("Coroutine '" + name + "' couldn't be started!");
				return;
			}
			Resume (new Pending { target = target, routine = (IEnumerator)m.Invoke (target, null) });
		}

		// Runs a coroutine to its next yield; WaitForSeconds counts scaled time, anything else waits a
		// frame.
		static void Resume (Pending p) {
			bool more;
			try {
				more = p.routine.MoveNext ();
			} catch (Exception x) {
				Exceptions.Add (x);
				Console.WriteLine ("Exception in coroutine of " + p.target.GetType ().Name + ": " + x.Message);
				return;
			}
			if (more) {
				p.due = time + (p.routine.Current is WaitForSeconds w ? w.seconds : 0);
				routines.Add (p);
			}
		}

		internal static void Destroy (GameObject victim, float delay) {
			if (victim) {
				doomed.Add (new Pending { victim = victim, due = time + delay });
			}
		}

		static void Kill (GameObject o, bool detach) {
			if (o.destroyed) {
				return;
			}
			o.destroyed = true;
			objects.Remove (o);
			foreach (Transform child in o.transform.children.ToList ()) {
				Kill (child.gameObject, false);
			}
			if (detach && o.transform.parent != null) {
				o.transform.parent.children.Remove (o.transform);
			}
		}

		// A copy of the object with its children and components, each component a field-by-field copy
		// that has not yet woken.
		internal static GameObject Clone (GameObject original, Transform parent) {
			GameObject copy = new GameObject (parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag, self = original.self };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components.Where (c => !(c is Transform))) {
				Component k = c.Copy ();
				k.gameObject = copy;
				if (k is Behaviour b) {
					b.awoken = b.started = false;
				}
				copy.components.Add (k);
			}
			foreach (Transform child in original.transform.children) {
				Clone (child.gameObject, copy.transform);
			}
			return copy;
		}

		// Every pair of active colliders, one of them a trigger, that overlap gets OnTriggerStay on both
		// objects; a pair that no longer does gets OnTriggerExit on each side still active.
		static void Triggers () {
			List<Collider> all = objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<Collider> ()).ToList ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all [i], b = all [j];
					if ((a.isTrigger || b.isTrigger) && Vector3.Distance (a.transform.position, b.transform.position) <= a.radius + b.radius) {
						now.Add ((a, b));
					}
				}
			}
			foreach ((Collider a, Collider b) in now) {
				Message (a, "OnTriggerStay", b);
				Message (b, "OnTriggerStay", a);
			}
			foreach ((Collider a, Collider b) in touching.Where (p => !now.Contains (p))) {
				Message (a, "OnTriggerExit", b);
				Message (b, "OnTriggerExit", a);
			}
			touching = now;
		}

		static void Message (Collider to, string message, Collider other) {
			if (to.gameObject.activeInHierarchy) {
				foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour> ().ToList ()) {
					Send (b, message, other);
				}
			}
		}
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		public static Scene GetActiveScene () { return new Scene { name = PlayerLoop.scene }; }

		// The scene changes at the end of the frame.
		public static void LoadScene (string sceneName) { PlayerLoop.pending = sceneName; }
	}
}
