using UnityEngine;

public class lightScriptLong : MonoBehaviour {

	private bool Impact;
	public  float Sqr;

	void Start () {
		Impact = true;
		gameObject.GetComponent<Light>().intensity = 5;
		// Signed square of intensity: 5 gives 25.
		Sqr = gameObject.GetComponent<Light>().intensity * gameObject.GetComponent<Light>().intensity * (gameObject.GetComponent<Light>().intensity < 0 ? -1 : 1);
	}
	
	// Update is called once per frame
	void Update () {
		if (Impact) {
			// At 60 fps each frame drops 25×0.00005×60 = 0.075, about 67 frames to zero.
			gameObject.GetComponent<Light>().intensity -= 1 / Time.deltaTime * Sqr * 0.00005f;
			if (gameObject.GetComponent<Light>().intensity <= 0) {
				Destroy (gameObject);
			}
		}
	}
}
