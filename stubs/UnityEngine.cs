// Stand-in for the Unity engine (namespace UnityEngine): objects, components, transforms, math, time,
// input, saved preferences and the plain holders that the game's scripts and the host call. Not Unity's
// code: written from what the scripts ask of it. PlayerLoop.cs runs the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool Gone { get { return destroyed; } }

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.Gone; }

		// A destroyed object and null compare equal and test false, as in Unity.
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public static bool operator == (Object a, Object b) { return IsNull (a) ? IsNull (b) : ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return ReferenceEquals (this, o); }
		public override int GetHashCode () { return base.GetHashCode (); }

		/// <summary>
		/// Only a GameObject is destroyed in this stub; a component is passed on as null, while
		/// Unity destroys the component itself.
		/// </summary>
		public static void Destroy (Object obj, float t = 0f) { PlayerLoop.Destroy (obj as GameObject, t); }

		/// <summary>
		/// A component is passed to Clone as null in this stub, while Unity clones the component's
		/// object and returns the copied component.
		/// </summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject copy = PlayerLoop.Clone (original as GameObject, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			PlayerLoop.Wake (copy);
			return copy as T;
		}
	}

	public class GameObject : Object {
		/// <summary>
		/// This stub accepts any string as a tag, while Unity throws when the tag is not defined.
		/// </summary>
		public string tag = "Untagged";
		internal bool self = true;
		internal List<Component> components = new List<Component> ();
		public Transform transform { get; }

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			PlayerLoop.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }

		public bool activeInHierarchy { get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Deactivating sends nothing in this stub, while Unity calls OnDisable on the object's
		/// enabled scripts.
		/// </summary>
		public void SetActive (bool value) {
			bool was = activeInHierarchy;
			self = value;
			if (!was && activeInHierarchy) {
				PlayerLoop.Wake (this);
			}
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add (c);
			if (activeInHierarchy) {
				PlayerLoop.Wake (c);
			}
			return c;
		}

		public T GetComponent<T> () where T : class {
			foreach (Component c in components) {
				if (c is T t) {
					return t;
				}
			}
			return null;
		}

		public T[] GetComponents<T> () where T : class { return components.OfType<T> ().ToArray (); }

		public T GetComponentInParent<T> () where T : class {
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T> ();
				if (c != null) {
					return c;
				}
			}
			return null;
		}

		// Self first, then the active children, depth first.
		public T GetComponentInChildren<T> () where T : class {
			T c = GetComponent<T> ();
			foreach (Transform child in transform.children) {
				if (c == null && child.gameObject.activeInHierarchy) {
					c = child.gameObject.GetComponentInChildren<T> ();
				}
			}
			return c;
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return PlayerLoop.objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool Gone { get { return gameObject.destroyed; } }
		internal Component Copy () { return (Component)MemberwiseClone (); }

		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }
		public T GetComponentInParent<T> () where T : class { return gameObject.GetComponentInParent<T> (); }
		public T GetComponentInChildren<T> () where T : class { return gameObject.GetComponentInChildren<T> (); }
	}

	public class Behaviour : Component {
		bool on = true;
		internal bool awoken, started;

		public bool enabled {
			get { return on; }
			// Disabling sends nothing in this stub, while Unity calls OnDisable.
			set {
				bool was = on;
				on = value;
				if (value && !was && awoken && gameObject.activeInHierarchy) {
					PlayerLoop.Send (this, "OnEnable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke (string methodName, float time) { PlayerLoop.Invoke (this, methodName, time); }
		public void CancelInvoke () { PlayerLoop.invokes.RemoveAll (i => ReferenceEquals (i.target, this)); }
		public void CancelInvoke (string methodName) { PlayerLoop.invokes.RemoveAll (i => ReferenceEquals (i.target, this) && i.name == methodName); }
		public void StartCoroutine (string methodName) { PlayerLoop.StartCoroutine (this, methodName); }
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		internal Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the world position and rotation, as in Unity.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }

		public void Translate (Vector3 translation) { position = position + rotation * translation; }
		public void Rotate (Vector3 eulers) { Rotate (eulers.x, eulers.y, eulers.z); }
		public void Rotate (float x, float y, float z) { rotation = rotation * Quaternion.Euler (x, y, z); }

		public void LookAt (Transform target) {
			if (target) {
				LookAt (target.position);
			}
		}

		public void LookAt (Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			float m = d.magnitude;
			if (m > 1e-6f) {
				rotation = Quaternion.Euler (-(float)Math.Asin (d.y / m) * Mathf.Rad2Deg, (float)Math.Atan2 (d.x, d.z) * Mathf.Rad2Deg, 0);
			}
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 back { get { return new Vector3 (0, 0, -1); } }

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode () { return (x, y, z).GetHashCode (); }
		public override string ToString () { return string.Format ("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		// Z first, then X, then Y, as in Unity.
		public static Quaternion Euler (float x, float y, float z) { return Turn (0, 1, 0, y) * Turn (1, 0, 0, x) * Turn (0, 0, 1, z); }

		static Quaternion Turn (float ax, float ay, float az, float degrees) {
			double h = degrees * Mathf.Deg2Rad / 2;
			float s = (float)Math.Sin (h);
			return new Quaternion (ax * s, ay * s, az * s, (float)Math.Cos (h));
		}

		public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Cross (u, v) * 2;
			return v + t * q.w + Cross (u, t);
		}

		static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

		public Vector3 eulerAngles {
			get {
				double m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
				double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
				return new Vector3 (Degrees (Math.Asin (Math.Clamp (-m12, -1, 1))), Degrees (Math.Atan2 (m02, m22)), Degrees (Math.Atan2 (m10, m11)));
			}
		}

		static float Degrees (double radians) {
			float d = (float)(radians * Mathf.Rad2Deg);
			return d < 0 ? d + 360 : d;
		}
	}

	public static class Mathf {
		public const float Deg2Rad = (float)(Math.PI / 180);
		public const float Rad2Deg = (float)(180 / Math.PI);
		public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float MoveTowards (float current, float target, float maxDelta) { return current + Clamp (target - current, -maxDelta, maxDelta); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString () { return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32 (byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color (Color32 c) { return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public static class Time {
		public static float timeScale = 1f;
		/// <summary>
		/// A fixed step scaled by timeScale, while Unity measures the real duration of each frame.
		/// </summary>
		public static float deltaTime { get { return PlayerLoop.Step * timeScale; } }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
		/// <summary>
		/// The Error: prefix is added as text here; Unity marks errors by log type instead.
		/// </summary>
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
	}

	// Kept in memory, read from PlayerPrefs.txt in the working directory at first use, written by Save
	// and on quit.
	public static class PlayerPrefs {
		/// <summary>
		/// Unity keeps preferences in platform storage, not in a text file in the working
		/// directory.
		/// </summary>
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> All {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, int> ();
					foreach (string line in File.Exists (FileName) ? File.ReadAllLines (FileName) : new string[0]) {
						string[] kv = line.Split ('=');
						prefs [kv [0]] = int.Parse (kv [1]);
					}
				}
				return prefs;
			}
		}

		public static IEnumerable<KeyValuePair<string, int>> Entries { get { return All.OrderBy (kv => kv.Key, StringComparer.Ordinal); } }
		public static int GetInt (string key) { return All.TryGetValue (key, out int v) ? v : 0; }
		public static void SetInt (string key, int value) { All [key] = value; }
		public static bool HasKey (string key) { return All.ContainsKey (key); }
		public static void DeleteAll () { All.Clear (); }
		public static void Save () { File.WriteAllLines (FileName, Entries.Select (kv => kv.Key + "=" + kv.Value)); }
	}

	public static class Application {
		public static string loadedLevelName { get { return PlayerLoop.scene; } }

		/// <summary>
		/// Only logs the address; Unity opens it.
		/// </summary>
		public static void OpenURL (string url) { Debug.Log ("Application.OpenURL " + url); }

		// Ends the host after the current command, saving the preferences.
		public static void Quit () {
			Debug.Log ("Application.Quit");
			PlayerPrefs.Save ();
			PlayerLoop.Quit = true;
		}
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static HashSet<KeyCode> down = new HashSet<KeyCode> ();
		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }
	}

	public static class RenderSettings {
		public static Material skybox;
	}

	public class Material : Object { }
	public class Sprite : Object { }
	public class AudioSource : Behaviour { }

	public class Light : Behaviour {
		public Color color = new Color (1, 1, 1, 1);
		public float intensity = 1f;
	}

	public class Renderer : Behaviour {
		Material[] slots = new Material[0];
		// Hands out a copy, as Unity does.
		public Material[] materials { get { return (Material[])slots.Clone (); } set { slots = (Material[])value.Clone (); } }
		public Material[] sharedMaterials { get { return materials; } }
	}

	public class MeshRenderer : Renderer { }

	public class Animator : Behaviour {
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		public void SetBool (string name, bool value) { parameters [name] = value; }
		public bool GetBool (string name) { return parameters.TryGetValue (name, out object v) && (bool)v; }
		public void SetFloat (string name, float value) { parameters [name] = value; }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool freezeRotation;
	}

	// A sphere around its object's position.
	public class Collider : Component {
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class Camera : Behaviour {
		public static Camera main { get { return PlayerLoop.objects.Where (o => o.tag == "MainCamera" && o.activeInHierarchy).Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null && c.enabled); } }

		// A plain perspective projection onto an 800 x 600 screen with a 60 degree vertical field of
		// view; z is the depth in front of the camera.
		public Vector3 WorldToScreenPoint (Vector3 position) {
			Vector3 p = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			float f = 300f / (float)Math.Tan (30 * Mathf.Deg2Rad);
			return new Vector3 (400 + p.x / p.z * f, 300 + p.y / p.z * f, p.z);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : Attribute { }
}
