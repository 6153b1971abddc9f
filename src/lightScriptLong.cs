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
			// Drops 25×0.18 = 4.5 a second, from 5 to zero in about 1.1 s; nothing while paused.
			gameObject.GetComponent<Light>().intensity -= Time.deltaTime * Sqr * 0.18f;
			if (gameObject.GetComponent<Light>().intensity <= 0) {
				Destroy (gameObject);
			}
		}
	}
}
