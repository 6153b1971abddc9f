/*
 * Shows a tutorial as a sequence of nine panels, one at a time, stepping forward on each
 * ContinuePress. After the ninth panel, it records "Tutorial" as 1 in PlayerPrefs and loads the
 * "Gameplay" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialManager : MonoBehaviour {


	public GameObject[] TutorialParts;

	public GameObject ClickSound;

	// Use this for initialization
	void Start () {

		// All panels are hidden first so only TutorialParts[0] is active; ContinuePress finds the
		// current step by which panel is active.
		foreach (GameObject go in TutorialParts) {

			go.SetActive (false);

		}

		TutorialParts [0].SetActive (true);

	}

	public void ContinuePress() {

		// Toggling ClickSound off and on re-enables it on each press.
		ClickSound.SetActive (false);
		ClickSound.SetActive (true);

		if (TutorialParts [0].activeInHierarchy) {

			TutorialParts [0].SetActive (false);
			TutorialParts [1].SetActive (true);

		} else if (TutorialParts [1].activeInHierarchy) {

			TutorialParts [1].SetActive (false);
			TutorialParts [2].SetActive (true);

		} else if (TutorialParts [2].activeInHierarchy) {

			TutorialParts [2].SetActive (false);
			TutorialParts [3].SetActive (true);

		} else if (TutorialParts [3].activeInHierarchy) {

			TutorialParts [3].SetActive (false);
			TutorialParts [4].SetActive (true);

		} else if (TutorialParts [4].activeInHierarchy) {

			TutorialParts [4].SetActive (false);
			TutorialParts [5].SetActive (true);

		} else if (TutorialParts [5].activeInHierarchy) {

			TutorialParts [5].SetActive (false);
			TutorialParts [6].SetActive (true);

		}else if (TutorialParts [6].activeInHierarchy) {

			TutorialParts [6].SetActive (false);
			TutorialParts [7].SetActive (true);

		} else if (TutorialParts [7].activeInHierarchy) {

			TutorialParts [7].SetActive (false);
			TutorialParts [8].SetActive (true);

		} else if (TutorialParts [8].activeInHierarchy) {

			PlayerPrefs.SetInt ("Tutorial", 1);
			PlayerPrefs.Save ();

			SceneManager.LoadScene ("Gameplay");

		}

	}

	public void RestartTutorial() {

		ClickSound.SetActive (false);
		ClickSound.SetActive (true);

		// Reloads the active scene, so Start runs again and the tutorial returns to the first
		// panel.
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}
}
