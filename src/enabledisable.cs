/*
 * Blinks the MeshRenderer forever: StartCode and SecondPart invoke each other, leaving it off 0.1
 * seconds, then on 0.1 seconds.
 */
using UnityEngine;

public class enabledisable : MonoBehaviour {


	// Use this for initialization
	void Start () {

		StartCode ();


	}

	void StartCode() {

		gameObject.GetComponent<MeshRenderer> ().enabled = false;
		Invoke ("SecondPart", 0.1f);


	}

	void SecondPart() {

		gameObject.GetComponent<MeshRenderer> ().enabled = true;
		Invoke ("StartCode", 0.1f);

	}	
}
