/*
 * Keeps one copy of chosenEffect at this object, replacing it every loopTimeLimit seconds.
 */
using UnityEngine;
using System.Collections;

public class loopScript : MonoBehaviour {

	public GameObject chosenEffect;
	public float loopTimeLimit = 2.0f;

	void Start()
	{
		PlayEffect ();
	}

	public void PlayEffect()
	{
		StartCoroutine ("EffectLoop");
	}

	IEnumerator EffectLoop()
	{
		GameObject effectPlayer = Instantiate (chosenEffect, transform.position, transform.rotation);
		yield return new WaitForSeconds (loopTimeLimit);
		Destroy (effectPlayer);
		// Each pass starts the next coroutine, so the loop never ends by itself.
		PlayEffect ();
	}
}
