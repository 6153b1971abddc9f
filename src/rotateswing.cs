using UnityEngine;

/// <summary>
/// Turns a fixed -0.5 degrees per frame around X, so speed depends on frame rate.
/// </summary>
public class rotateswing : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		this.transform.Rotate (-0.5f, 0, 0);
	}
}
