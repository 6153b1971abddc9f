/*
 * Waits five seconds of scaled time, then loads the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class SplashManager : MonoBehaviour {


	// Use this for initialization
	void Start () {
		Invoke( "LoadMenu", 5.0f);
	}

	void LoadMenu()
	{
		SceneManager.LoadScene ("Menu");
	}
}
