// Stand-ins for the outside code the scripts call: Control Freak 2's input axes (held at values the
// host sets), the Standard Assets' SmoothFollow camera, and Realistic Car Controller's settings.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2 {

	public static class CF2Input {
		static Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static float GetAxis (string name) { return axes.TryGetValue (name, out float v) ? v : 0f; }

		public static void SetAxis (string name, float value) { axes [name] = value; }
	}
}

namespace UnityStandardAssets.Utility {

	// Keeps the camera behind and above its target, looking at it.
	public class SmoothFollow : MonoBehaviour {
		public Transform target;
		public float distance = 10f;
		public float height = 5f;

		void LateUpdate () {
			if (target) {
				transform.position = target.position - target.rotation * Vector3.forward * distance + Vector3.up * height;
				transform.LookAt (target);
			}
		}
	}
}

// Holds the car's steering choice; the steering wheel is on until the game switches it.
public class RCC_Settings {
	public static RCC_Settings instance = new RCC_Settings ();
	public bool useSteeringWheelForSteering = true;
}
