/*
 * Controls the player character on foot, or watches the car's health on the object named
 * "PlayerCar"; the role is chosen by the object's name. On foot, Update reads the ControlFreak2
 * sticks through Movement and moves the Rigidbody's transform directly. It also switches the
 * camera between orbit (idle) and follow (moving), and watches the health bar fill to warn, pause
 * or kill. UI buttons call RunTrigger, EnableBoost, DoJump, DoAttack, DoHit and ShootTrigger, and
 * delayed Invoke calls undo their effects later. Instance and isdead are static, so every copy of
 * this script shares them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class TransformerController : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it holds whichever copy woke last.
	/// </summary>
	public static TransformerController Instance;

	int WalkSpeed = 3;

	bool running;

	bool once;
	public bool Boost;

	private Rigidbody rgdbody;

	private Animator anim;

	private bool gunenable;

	public GameObject Gun;

	public static bool isdead;

	public Image PlayerHealth, CarHealth;

	public Sprite WalkImage, RunImage;

	public GameObject DeathEffect, HealthWarning,BoostButton,BoostSound,BoostPlayerE,BoostPlayerD,RunButton;

	public GameObject BlurEffect,FocusImage;
	public bool oncetimescale;



	public GameObject CameraMovement,TouchCam,TouchCam2;

	void Awake(){

		Instance = this;

	}
	// Use this for initialization
	void Start () {

		if (gameObject.name == "Player") {
			anim = gameObject.GetComponent<Animator> ();
			rgdbody = gameObject.GetComponent<Rigidbody> ();
			running = false;
			isdead = false;
			gunenable = false;
			Boost= false;
			once = false;
			oncecardeath = false;
			oncetimescale = false;
		}


	}
	

	// Update is called once per frame
	void Update () {


		if (gameObject.name == "Player") {
			if (!isdead) {
				Movement ();

				// Health is read from the image fill: 0 kills, 0.3 or less warns, and above 0.3
				// clears the warning.
				if (PlayerHealth.fillAmount == 0) {
					Die ();


				} else if(PlayerHealth.fillAmount <= 0.3f) {
					if (GameManager.Instance.Controls [0].activeInHierarchy) {
						if (!GameManager.Instance.CarMode) {
							HealthWarning.GetComponent<Animator> ().enabled = true;
							HealthWarning.GetComponent<AudioSource> ().enabled = true;
							if (!oncetimescale) {
								// The first low-health frame on foot pauses the game with
								// Time.timeScale 0 and shows FocusImage.
								Time.timeScale = 0;
								FocusImage.SetActive (true);
								if (!GameManager.Instance.CarMode) {
									oncetimescale = true;
								}

							}
						}
					}
				} else if (PlayerHealth.fillAmount > 0.3f) {
					FocusImage.SetActive (false);
					HealthWarning.GetComponent<Animator> ().enabled = false;
					HealthWarning.GetComponent<AudioSource> ().enabled = false;

				}

			}
		} else if (gameObject.name == "PlayerCar") {
			if (CarHealth.fillAmount == 0f) {
				if (!oncecardeath) {
					// oncecardeath makes GameFailed fire only once, even though the empty bar is
					// seen every frame.
					GameManager.Instance.GameFailed ();
					oncecardeath = true;
				}
			}
		}
	}



	void Movement() {
		
		// Forward speed is WalkSpeed, 3 per second. Running multiplies it by 3 (9), and running
		// with boost by 6 (18); boost without running stays at 3.
		if (ControlFreak2.CF2Input.GetAxis ("Vertical") > 0) {


			// On the first running frame of a push, the boost button is scheduled to appear 2
			// seconds later. once is cleared when the sticks go idle.
			if (!once && running) {
				anim.SetBool ("Run", true);
				Invoke ("EnableBoostB",2.0f);
				once = true;
			}

			if (Boost) {
				CancelInvoke ("DisableImage");
				DisableImage ();
				anim.SetBool ("Walk", true);
				anim.SetFloat ("Speed", 1);

				if (running) {

					rgdbody.transform.Translate (Vector3.forward * WalkSpeed * 6f * Time.deltaTime);
					BlurEffect.SetActive (true);
				} else {
					rgdbody.transform.Translate (Vector3.forward * WalkSpeed * Time.deltaTime);
				}



			} else {
				anim.SetBool ("Walk", true);
				anim.SetFloat ("Speed", 1);
				if (running) {
					Invoke ("EnableBoostB",2.0f);
					anim.SetBool ("Run", true);
					rgdbody.transform.Translate (Vector3.forward * WalkSpeed * 3f * Time.deltaTime);
				} else {
					// Walking without running drops any pending boost-button appearance and hides
					// the button.
					CancelInvoke ("EnableBoostB");
					if (BoostButton.activeInHierarchy) {
						BoostButton.SetActive (false);

					}
					rgdbody.transform.Translate (Vector3.forward * WalkSpeed * Time.deltaTime);
				}
			}

			CameraMovement.GetComponent<RCCCameraOrbit> ().enabled = false;
			CameraMovement.GetComponent<SmoothFollow> ().enabled = true;


		}


		if (ControlFreak2.CF2Input.GetAxis ("Vertical") < 0) {

			anim.SetBool ("Walk", true);
			anim.SetFloat ("Speed", -1);
			anim.SetBool ("Run", false);
			rgdbody.transform.Translate (Vector3.back * WalkSpeed * Time.deltaTime);
			CancelInvoke ("DisableButtonb");
			CameraMovement.GetComponent<RCCCameraOrbit> ().enabled = false;
			CameraMovement.GetComponent<SmoothFollow> ().enabled = true;
		}

		// Turning also moves forward at half walk speed, 1.5 units per second, and rotates 1.6
		// degrees each frame, not scaled by time.
		if (ControlFreak2.CF2Input.GetAxis ("Horizontal") < 0) {

			anim.SetBool ("Walk", true);
			anim.SetFloat ("Speed", 1);
			rgdbody.transform.Translate (Vector3.forward * WalkSpeed / 2 * Time.deltaTime);
			rgdbody.transform.Rotate (Vector3.down * 1.6f);

			CameraMovement.GetComponent<RCCCameraOrbit> ().enabled = false;
			CameraMovement.GetComponent<SmoothFollow> ().enabled = true;

		}

		if (ControlFreak2.CF2Input.GetAxis ("Horizontal") > 0) {

			anim.SetBool ("Walk", true);
			anim.SetFloat ("Speed", 1);

				rgdbody.transform.Translate (Vector3.forward * WalkSpeed / 2 * Time.deltaTime);
				
			rgdbody.transform.Rotate (Vector3.up * 1.6f);

			CameraMovement.GetComponent<RCCCameraOrbit> ().enabled = false;
			CameraMovement.GetComponent<SmoothFollow> ().enabled = true;
		}


		// With both axes at 0, the boost ends and the Animator is turned back on after EnableBoost
		// switched it off. The boost button and blur are hidden after 2 seconds, and the camera
		// goes back to orbiting.
		if (ControlFreak2.CF2Input.GetAxis ("Horizontal") == 0 && ControlFreak2.CF2Input.GetAxis ("Vertical") == 0) {

			anim.SetBool ("Walk", false);
			CancelInvoke ("EnableBoostB");
			Boost = false;
			once = false;

			BlurEffect.GetComponent<Animator> ().enabled = true;
			BoostPlayerE.SetActive (false);
			BoostPlayerD.SetActive (true);
			GetComponent<Animator> ().enabled = true;

			Invoke ("DisableButtonb", 2);
			Invoke ("DisableImage", 2);



			CameraMovement.GetComponent<RCCCameraOrbit> ().enabled = true;
			CameraMovement.GetComponent<SmoothFollow> ().enabled = false;


		}



	}





	void DisableButtonb(){

		BoostButton.SetActive(false);

	}

	public void EnableBoostB() {
		BoostButton.SetActive (true);
	}

	public void EnableBoost(){
		if (PlayerPrefs.HasKey ("BoostReward")) {
			PlayerPrefs.SetInt ("BoostReward",PlayerPrefs.GetInt("BoostReward")+1);
			// Counts boosts in "BoostReward". The first gives an achievement and 5000 coins, and
			// the 15th another achievement and 50000 coins; other boosts only add to the count.
			if (PlayerPrefs.GetInt("BoostReward")==15){
				playServicesScript.UnlockAchievement ("ACHIEVEMENT_ID_BOOST_15");
				PlayerPrefs.SetInt("GameCoins",PlayerPrefs.GetInt("GameCoins")+50000);
				PlayerPrefs.Save ();
			}
		} else {
			playServicesScript.UnlockAchievement ("ACHIEVEMENT_ID_FIRST_BOOST");
			PlayerPrefs.SetInt ("GameCoins", PlayerPrefs.GetInt ("GameCoins") + 5000);
			PlayerPrefs.SetInt("BoostReward",1);
			PlayerPrefs.Save ();
		}

		GetComponent<Animator> ().enabled = false;
		BoostPlayerE.SetActive (true);
		BoostPlayerD.SetActive (false);
		BoostSound.SetActive (true);
		Boost = true;
		BoostButton.SetActive (false);
		Invoke ("DisableSound", 1.5f);

	}

	void DisableSound() {
		BoostSound.SetActive (false);
	}

	void DisableImage() {

		BlurEffect.GetComponent<Animator> ().enabled = false;
		// Restores the blur image tint to RGBA 0, 118, 255, 203 before hiding it.
		BlurEffect.GetComponent<Image> ().color = new Color32 (0, 118, 255, 203);
		BlurEffect.SetActive (false);

	}


	public void RunTrigger() {

		if (!isdead) {
			running = !running;
			if (running) {
				RunButton.GetComponent<Image> ().sprite = RunImage;

				anim.SetBool ("Run", true);
				
			} else {
				

				anim.SetBool ("Run", false);
				RunButton.GetComponent<Image> ().sprite = WalkImage;


			}
		}


	}

	public void DoJump(){

		if (!isdead) {

			anim.SetBool ("Jump", true);
			// Jump, Attack and Hit are each held true for 0.5 seconds and then cleared by their
			// own invoked method.
			Invoke ("SetToIdle", 0.5f);

		}

	}


	void SetToIdle(){

		anim.SetBool ("Jump", false);

	}

	public void DoAttack() {

		if (!isdead) {
			anim.SetBool ("Attack", true);
			Invoke ("ResetToIdle", 0.5f);

		}
	}

	void ResetToIdle() {
		anim.SetBool ("Attack", false);
	}


	public void DoHit() {

		if (!isdead) {
			
			anim.SetBool ("Hit", true);
			Invoke ("ToIdle", 0.5f);

		}
	}

	void ToIdle() {
		anim.SetBool ("Hit", false);
	}





	public void Die() {
			
		gameObject.GetComponent<AudioSource> ().enabled = true;
		DeathEffect.SetActive (true);
		anim.SetBool ("Dead", true);
		isdead = true;
		// EndLevels runs at 3 seconds, before the object is destroyed at 4, since invokes on a
		// destroyed object no longer run.
		Invoke ("EndLevels", 3.0f);
		Destroy (gameObject, 4.0f);
	}

	public void ShootTrigger() {

		gunenable = !gunenable;
		if (gunenable) {
			Gun.SetActive (true);
		} else {
			Gun.SetActive (false);
		}

	}
	bool oncecardeath;
	void EndLevels() {

		GameManager.Instance.GameFailed ();

	}
}
