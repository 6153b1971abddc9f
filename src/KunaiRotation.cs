using UnityEngine;

public class KunaiRotation : MonoBehaviour {

	public float xSpeed;        // Rotation Speed in X
	public float ySpeed;        // Rotation Speed in Y
	public float zSpeed;        // Rotation Speed in Z


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{ 
		// Speeds are degrees per second; scaling by deltaTime keeps spin rate frame-rate
		// independent.
		transform.Rotate(xSpeed * Time.deltaTime, ySpeed * Time.deltaTime, zSpeed * Time.deltaTime);  // Rotate the object over time.
	}
}
