using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

/// <summary>
/// Turns a fixed 0.5*speed degrees per frame, so speed depends on frame rate.
/// </summary>
public class rotateFurwheel : MonoBehaviour {

	public int speed=1;

	// Update is called once per frame
	void Update () {
		this.transform.Rotate (0.5f * speed, 0, 0);
	}
}
