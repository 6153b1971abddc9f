using UnityEngine;

/// <summary>
/// Adds no state and no per-frame work to its object.
/// </summary>
public class Projectile : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
