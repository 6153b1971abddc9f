/*
 * Deactivates this object half a second after each time it is enabled.
 */
using UnityEngine;

public class AutoDisable : MonoBehaviour {
	void OnEnable () {
		Invoke ("DisableIt", 0.5f);
	}
	void DisableIt () {
		gameObject.SetActive (false);
	}
}
