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
			   // Drops 49×0.36 ≈ 17.6 a second, from 7 to zero in about 0.4 s; nothing while paused.
			   gameObject.GetComponent<Light>().intensity -= Time.deltaTime * Sqr * 0.36f;
			if (gameObject.GetComponent<Light>().intensity <= 0) {
				Destroy (gameObject);
			}
		}
	}
}
