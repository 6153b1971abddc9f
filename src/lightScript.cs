using UnityEngine;

public class lightScript : MonoBehaviour {

	private bool Impact;
	public  float Sqr;

	void Start () {
		Impact = true;
		gameObject.GetComponent<Light>().intensity = 7;
		// Signed square of intensity: 7 gives 49.
		Sqr = gameObject.GetComponent<Light>().intensity * gameObject.GetComponent<Light>().intensity * (gameObject.GetComponent<Light>().intensity < 0 ? -1 : 1);
	}
	
	// Update is called once per frame
	void Update () {
		if (Impact) {
			   // At 60 fps each frame drops 49×0.0001×60 ≈ 0.29, about 24 frames to zero.
			   gameObject.GetComponent<Light>().intensity -= 1 / Time.deltaTime * Sqr * 0.0001f;
			if (gameObject.GetComponent<Light>().intensity <= 0) {
				Destroy (gameObject);
			}
		}
	}
}
