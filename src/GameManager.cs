/*
 * Runs one gameplay scene. Start reads the stored level number and settings from PlayerPrefs,
 * activates the matching entry of Levels, and sets that level's countdown, enemy total and
 * lion-mode controls. Update counts the mission time down, shows the kill count, and runs the
 * failure path once when time runs out. It also calls CheckLevelComplete every frame, which ends
 * the level once that level's enemies are destroyed and pays out coins, unlocks, achievements and
 * leaderboard scores. Switching between lion and car is a chain of timed Invoke calls that swap
 * Controls sets and canvases. Public handlers pause, resume, restart, leave the scene or wipe
 * saved data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so other scripts can reach the scene's manager as GameManager.Instance
	/// from their own Start onward.
	/// </summary>
	public static GameManager Instance = null;

	/// <summary>
	/// Controls indices 0 and 1 are the lion-mode set and 2 and 3 the car-mode set; every mode
	/// change in this class toggles them as those two pairs.
	/// </summary>
	public GameObject[] Controls, LionCanvas;
	public GameObject CarCanvas;

	public Transform CurrentPlayer,OtherPlayer;
	public GameObject SwitchToCarObjects, SwitchBacktoLion;
	public GameObject StartAnim, StartAnimCar;
	public GameObject GunCar,GunLion;

	/// <summary>
	/// Checked by fixed index per level in CheckLevelComplete, up to index 28. Level 1 also reads
	/// indices 0–2 in Start.
	/// </summary>
	public GameObject[] Enemies;
	public GameObject[] TargetObjects;
	public bool CarMode;

	public Image[] HealthBar;

	public Text TimeText,TimeText2;

	public bool Timer;

	public float MissionTime;

	public GameObject EndCameraLevel1;

	/// <summary>
	/// Index roles as used here: 0 level-done panel, 1 pause, 2 failed, 3 complete, 4 first-run
	/// instruction panel.
	/// </summary>
	public GameObject[] CanvasGameplay;
	public GameObject[] Levels;

	public GameObject GameplaySound,ClickSound;


	/// <summary>
	/// oncetimeout guards the time-out path and once the level-complete path; both reset only on a
	/// new scene load.
	/// </summary>
	bool oncetimeout,once;

	private bool boolcarcontrol;

	public Material [] DayNight;
	public GameObject DLight;

	public GameObject [] TouchControls;

	public GameObject FadeImage;
	public GameObject SwitchSound;

	public Text TotalEnemies,TotalEnemies2;
	public Text KilledText,KilledText2;
    
	/// <summary>
	/// Only read in this class, to refresh both kill texts while the timer runs.
	/// </summary>
	public int killedcount;

	/// <summary>
	/// Set to true in every Start, so each scene load begins with TouchControls[0] shown; only
	/// ChangeButtonsorJoy flips it.
	/// </summary>
	bool ButtonorJoy;

    public string shareurl;
    public GameObject Hidebutton,showbutton,showbutton2;

	public GameObject ResetDialogue;

	public GameObject Fence;

	public GameObject FocusImg;

    
	bool onceinstruction;
	/// <summary>
	/// Static, so the count survives Restart and scene reloads; FailedAds uses it to act on every
	/// third failure.
	/// </summary>
	static int adcount;

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		Timer = false;

		oncetimeout = false;
		onceinstruction = false;
		once = false;
		ButtonorJoy = true;

		boolcarcontrol = false;

		// WeatherMode 1 selects DayNight[1] with a near-white light. Any other value, including a
		// missing key that reads as 0, selects DayNight[0] with a blue light.
		if(PlayerPrefs.GetInt("WeatherMode") == 1)
		{
			RenderSettings.skybox = DayNight[1];
			DLight.GetComponent<Light>().color =new Color32(233,233,233,255);
		}
		else
		{
			RenderSettings.skybox =  DayNight[0];
			DLight.GetComponent<Light>().color =new Color32(15,108,186,255);
		}




		Controls[0].SetActive(true);
		Controls[1].SetActive(true);
		Controls[2].SetActive(false);
		Controls[3].SetActive(false);

		CarCanvas.SetActive(false);

		CarMode = false;

		// The level setup below runs only in the scene named Gameplay. In any other scene, only
		// the skybox, light, lion controls and ad call above take effect.
		if(Application.loadedLevelName == "Gameplay")
		{
			// Each UserLevel n from 1 to 6 hides all Levels, shows Levels[n-1], and sets
			// MissionTime and the enemy total text. For example, level 4 gives 210 seconds and
			// "5". Any other value leaves Timer false, so no countdown runs.
			if(PlayerPrefs.GetInt("UserLevel") == 1)
			{
				foreach(GameObject al in Levels) {
					al.SetActive(false);
				}

				Levels[0].SetActive(true);
				MissionTime = 120f;
				TotalEnemies.text = "3";
				TotalEnemies2.text = "3";
				Fence.SetActive(true);

				// Level 1 only: the instruction panel is scheduled 15 seconds into play;
				// ShowDialogueInstruction decides whether it actually appears.
				Invoke("ShowDialogueInstruction",15f);

				Timer = true;

				// Each enemy is handed its matching TargetObjects entry only if it has an
				// EnemyController. Both arrays need at least three entries here.
				if(Enemies[0].GetComponent<EnemyController>())
				{
					Enemies[0].GetComponent<EnemyController>().TargetObject = TargetObjects[0].transform;
				}

				if(Enemies[1].GetComponent<EnemyController>())
				{
					Enemies[1].GetComponent<EnemyController>().TargetObject = TargetObjects[1].transform;
				}

				if(Enemies[2].GetComponent<EnemyController>())
				{
					Enemies[2].GetComponent<EnemyController>().TargetObject = TargetObjects[2].transform;
				}
			}

			if(PlayerPrefs.GetInt("UserLevel") == 2)
			{
				foreach(GameObject al in Levels) {
					al.SetActive(false);
				}
				Levels[1].SetActive(true);
				MissionTime = 180f;
				TotalEnemies.text = "3";
				TotalEnemies2.text = "3";

				Fence.SetActive(true);
				Timer = true;
			}

			if(PlayerPrefs.GetInt("UserLevel") == 3)
			{
				foreach(GameObject al in Levels) {
					al.SetActive(false);
				}

				// Level 3 starts with the lion controls and canvases hidden; EnableLevel3 turns
				// them back on 8 seconds later.
				Controls[1].SetActive(false);
				
				foreach(GameObject go in LionCanvas) {
					go.SetActive(false);
				}

				Levels[2].SetActive(true);
				MissionTime = 240f;
				Timer = true;

				Fence.SetActive(false);
				TotalEnemies.text = "6";
				TotalEnemies2.text = "6";

				Invoke("EnableLevel3",8f);

				
			}
			if(PlayerPrefs.GetInt("UserLevel") == 4)
			{
				foreach(GameObject al in Levels) {
					al.SetActive(false);
				}

				Levels[3].SetActive(true);
				MissionTime = 210f;
				Fence.SetActive(true);
				TotalEnemies.text = "5";
				TotalEnemies2.text = "5";

				Timer = true;
			}
			if(PlayerPrefs.GetInt("UserLevel") == 5)
			{
				foreach(GameObject al in Levels) {
					al.SetActive(false);
				}

				Levels[4].SetActive(true);
				Fence.SetActive(true);
				MissionTime = 150f;

				TotalEnemies.text = "5";
				TotalEnemies2.text = "5";
				Timer = true;
			}
			if(PlayerPrefs.GetInt("UserLevel") == 6)
			{

				foreach(GameObject al in Levels) {
					al.SetActive(false);
				}

				Levels[5].SetActive(true);
				TotalEnemies.text = "5";
				TotalEnemies2.text = "5";
				MissionTime = 240f;
				Timer = true;
				Fence.SetActive(true);

			}


			if(ButtonorJoy)
			{
				TouchControls[0].SetActive(true);
				TouchControls[1].SetActive(false);
			}
			else
			{
				TouchControls[1].SetActive(true);
				TouchControls[0].SetActive(false);
			}
		}

		if(PlayerPrefs.GetInt("RemoveAds") == 0)
		{
			AdsManager.Instance.hideBanner();
		}

	}

	void ShowDialogueInstruction()
	{
		if(PlayerPrefs.HasKey("playfirst"))
		{

		}
		else
		{
			// The playfirst key limits the instruction panel to the first run on a device;
			// onceinstruction also stops a repeat within the scene.
			if(onceinstruction == false)
			{
				// Freezing time stops the countdown, because Update scales it by Time.deltaTime.
				// OkInstructionPanel restores the time scale to 1.
				Time.timeScale = 0;
				PlayerPrefs.SetInt("playfirst",1);
				PlayerPrefs.Save();
				Instance.CanvasGameplay[4].SetActive(true);
				onceinstruction = true;
			}

		}
	}

	// Update is called once per frame
	void Update () {
		if (Timer == true) {
			if (MissionTime > 1) {
				// Counts down in real seconds at time scale 1. The display stops once the value is
				// no longer above 1, so it never reaches 0.00. For example, 120 shows as "120.00"
				// and keeps falling until it is at or below 1.
				MissionTime -= 1f * Time.deltaTime;
				TimeText.text = MissionTime.ToString ("F2");
				TimeText2.text = MissionTime.ToString ("F2");

				KilledText.text = killedcount.ToString();
				KilledText2.text = killedcount.ToString();


			} else {

				// oncetimeout makes the failure path run a single time even though Update keeps
				// reaching this branch while Timer stays true.
				if (oncetimeout == false) {
					
				
					// Level 1 shows the end camera first and opens the failure screen 1.5 seconds
					// later. Other levels hide their level object and fail at once.
					if (PlayerPrefs.GetInt ("UserLevel") == 1) {
						
						foreach(GameObject go in LionCanvas) {
							go.SetActive(false);
						}

						CarCanvas.SetActive (false);

						EndCameraLevel1.SetActive (true);
						Controls [1].SetActive (false);
						Controls [3].SetActive (false);
						Invoke ("GameFailed", 1.5f);
					} else {
						foreach(GameObject al in Levels) {
							al.SetActive(false);
						}
						GameFailed ();

					}
				}

					oncetimeout = true;

			}
		}

		// Runs every frame, whether or not the timer is active, so completion and the coin ladder
		// below are checked even while paused or after time-out.
		CheckLevelComplete ();
	}

	void CheckLevelComplete()
	{
		if(PlayerPrefs.GetInt("UserLevel") == 1)
		{
			// Unity's bool check on an object is false once it has been destroyed, so the level
			// counts as cleared when every listed enemy is gone.
			if(!Enemies[0] && !Enemies[1] && !Enemies[2])
			{
				// Stopping the timer on the same frame keeps the time-out branch in Update from
				// also firing.
				Timer = false;
				if(once == false)
				{
					Instance.GameComplete ();
					// UnlockedLevels is only raised, never lowered, so replaying an earlier level
					// keeps later unlocks. The achievement is sent only when the value actually
					// rises. The 50000-coin reward and leaderboard post, however, repeat on every
					// completion.
					if (PlayerPrefs.GetInt ("UnlockedLevels") < 2) {
						PlayerPrefs.SetInt ("UnlockedLevels", 2);
						PlayerPrefs.Save ();
						playServicesScript.UnlockAchievement ("ACHIEVEMENT_ID_LEVEL_1");
					}
						
						PlayerPrefs.SetInt ("GameCoins", PlayerPrefs.GetInt ("GameCoins") + 50000);
						PlayerPrefs.Save ();
						playServicesScript.AddScoreToLeaderboard ("LEADERBOARD_ID_COINS", PlayerPrefs.GetInt ("GameCoins"));
					
					
					Debug.LogError("Completed");
					once = true;
				}
			}
		}
		else if(PlayerPrefs.GetInt("UserLevel") == 2)
		{
			if(!Enemies[3] && !Enemies[4] && !Enemies[5])
			{
				Timer = false;
				if(once == false)
				{
					Instance.GameComplete ();
					if (PlayerPrefs.GetInt ("UnlockedLevels") < 3) {
						PlayerPrefs.SetInt ("UnlockedLevels", 3);
						PlayerPrefs.Save ();
						playServicesScript.UnlockAchievement ("ACHIEVEMENT_ID_LEVEL_2");
					}
						
						PlayerPrefs.SetInt ("GameCoins", PlayerPrefs.GetInt ("GameCoins") + 50000);
						PlayerPrefs.Save ();
						playServicesScript.AddScoreToLeaderboard ("LEADERBOARD_ID_COINS", PlayerPrefs.GetInt ("GameCoins"));
					

					Debug.LogError("Completed");
					once = true;
				}
			}
		}
		else if(PlayerPrefs.GetInt("UserLevel") == 3)
		{
			if(!Enemies[6] && !Enemies[7] && !Enemies[8] && !Enemies[9] && !Enemies[10] && !Enemies[11])
			{
				Timer = false;
				if(once == false)
				{
					Instance.GameComplete ();
					if (PlayerPrefs.GetInt ("UnlockedLevels") < 4) {
						PlayerPrefs.SetInt ("UnlockedLevels", 4);
						PlayerPrefs.Save ();
						playServicesScript.UnlockAchievement ("ACHIEVEMENT_ID_LEVEL_3");
					}
						
						PlayerPrefs.SetInt ("GameCoins", PlayerPrefs.GetInt ("GameCoins") + 50000);
						PlayerPrefs.Save ();
						playServicesScript.AddScoreToLeaderboard ("LEADERBOARD_ID_COINS", PlayerPrefs.GetInt ("GameCoins"));
					

					Debug.LogError("Completed");
					once = true;
				}
			}
		}
		else if(PlayerPrefs.GetInt("UserLevel") == 4)
		{
			// Level 4 checks indices 12–15 and 17; level 5 checks 19–23.
			if(!Enemies[12] && !Enemies[13] && !Enemies[14] && !Enemies[15] && !Enemies[17])
			{
				Timer = false;
					

				if(once == false)
				{
					Instance.GameComplete ();
					if (PlayerPrefs.GetInt ("UnlockedLevels") < 5) {
						PlayerPrefs.SetInt ("UnlockedLevels", 5);
						PlayerPrefs.Save ();
						playServicesScript.UnlockAchievement ("ACHIEVEMENT_ID_LEVEL_4");
					}
					
						PlayerPrefs.SetInt ("GameCoins", PlayerPrefs.GetInt ("GameCoins") + 50000);
						PlayerPrefs.Save ();
						playServicesScript.AddScoreToLeaderboard ("LEADERBOARD_ID_COINS", PlayerPrefs.GetInt ("GameCoins"));
					

					Debug.LogError("Completed");
					once = true;
				}
			}
		}
		else if(PlayerPrefs.GetInt("UserLevel") == 5)
		{
			if(!Enemies[19] && !Enemies[20] && !Enemies[21] && !Enemies[22] && !Enemies[23])
			{
				Timer = false;
				if(once == false)
				{
					Instance.GameComplete ();
					if (PlayerPrefs.GetInt ("UnlockedLevels") < 6) {
						PlayerPrefs.SetInt ("UnlockedLevels", 6);
						PlayerPrefs.Save ();
						playServicesScript.UnlockAchievement ("ACHIEVEMENT_ID_LEVEL_5");
					}
						
						PlayerPrefs.SetInt ("GameCoins", PlayerPrefs.GetInt ("GameCoins") + 50000);
						PlayerPrefs.Save ();
						playServicesScript.AddScoreToLeaderboard ("LEADERBOARD_ID_COINS", PlayerPrefs.GetInt ("GameCoins"));
					

					Debug.LogError("Completed");
					once = true;
				}
			}
		}
		else if(PlayerPrefs.GetInt("UserLevel") == 6)
		{
			if(!Enemies[24] && !Enemies[25] && !Enemies[26] && !Enemies[27] && !Enemies[28])
			{
				Timer = false;
				if(once == false)
				{
					Instance.GameComplete ();
					Debug.LogError("Completed");
					// The final level unlocks no further level. Instead, a GameComplete key grants
					// the game-complete achievement once per saved profile, and the completion
					// handler swaps Hidebutton for the two show buttons.
					if (PlayerPrefs.HasKey ("GameComplete")) {

					} else {
						PlayerPrefs.SetInt ("GameComplete", 1);
						playServicesScript.UnlockAchievement ("ACHIEVEMENT_ID_GAME_COMPLETE");
						PlayerPrefs.Save ();
					}
	

						PlayerPrefs.SetInt ("GameCoins", PlayerPrefs.GetInt ("GameCoins") + 50000);
						PlayerPrefs.Save ();
						playServicesScript.AddScoreToLeaderboard ("LEADERBOARD_ID_COINS", PlayerPrefs.GetInt ("GameCoins"));

					once = true;
                    Hidebutton.SetActive(false);
                    showbutton.SetActive(true);
                    showbutton2.SetActive(true);
				}
			}
		}

		// Coin achievement ladder. CoinsCount records the next rung, and each frame checks only
		// that one rung. Thresholds rise by 40000 for rungs 1–5 and by 60000 for rungs 6–10. Rungs
		// 5 and 10 also add 50000 coins. For example, with 90000 coins at rung 1, successive
		// frames move to rung 2, then rung 3, then stop because 90000 is below 120000.
		if (PlayerPrefs.HasKey ("CoinsCount")) {
			if (PlayerPrefs.GetInt ("CoinsCount") == 1) {
				if (PlayerPrefs.GetInt ("GameCoins") >= 40000) {
					
					playServicesScript.IncrementAchievement ("ACHIEVEMENT_ID_COINS_1", 1);
					PlayerPrefs.SetInt ("CoinsCount", 2);
					PlayerPrefs.Save ();
				}
			}


			else if (PlayerPrefs.GetInt ("CoinsCount") == 2) {
				if (PlayerPrefs.GetInt ("GameCoins") >= 80000) {
					
					playServicesScript.IncrementAchievement ("ACHIEVEMENT_ID_COINS_1", 1);
					PlayerPrefs.SetInt ("CoinsCount", 3);
					PlayerPrefs.Save ();
				}
			}


			else if (PlayerPrefs.GetInt ("CoinsCount") == 3) {
				if (PlayerPrefs.GetInt ("GameCoins") >= 120000) {

					
					playServicesScript.IncrementAchievement ("ACHIEVEMENT_ID_COINS_1", 1);
					PlayerPrefs.SetInt ("CoinsCount", 4);
					PlayerPrefs.Save ();
				}
			}

			else if (PlayerPrefs.GetInt ("CoinsCount") == 4) {
				if (PlayerPrefs.GetInt ("GameCoins") >= 160000) {
					
					playServicesScript.IncrementAchievement ("ACHIEVEMENT_ID_COINS_1", 1);
					PlayerPrefs.SetInt ("CoinsCount",5);
					PlayerPrefs.Save ();
				}
			}

			else if (PlayerPrefs.GetInt ("CoinsCount") == 5) {
				if (PlayerPrefs.GetInt ("GameCoins") >= 200000) {
					
					playServicesScript.IncrementAchievement ("ACHIEVEMENT_ID_COINS_1", 1);
					PlayerPrefs.SetInt ("GameCoins",PlayerPrefs.GetInt("GameCoins") + 50000);
					PlayerPrefs.SetInt ("CoinsCount",6);
					PlayerPrefs.Save ();
				}
			}


			else if (PlayerPrefs.GetInt ("CoinsCount") == 6) {
				if (PlayerPrefs.GetInt ("GameCoins") >= 260000) {
					
					playServicesScript.IncrementAchievement ("ACHIEVEMENT_ID_COINS_2", 1);
					PlayerPrefs.SetInt ("CoinsCount",7);
					PlayerPrefs.Save ();
				}
			}


			else if (PlayerPrefs.GetInt ("CoinsCount") == 7) {
				if (PlayerPrefs.GetInt ("GameCoins") >= 320000) {
					
					playServicesScript.IncrementAchievement ("ACHIEVEMENT_ID_COINS_2", 1);
					PlayerPrefs.SetInt ("CoinsCount",8);
					PlayerPrefs.Save ();
				}
			}

			else if (PlayerPrefs.GetInt ("CoinsCount") == 8) {
				if (PlayerPrefs.GetInt ("GameCoins") >= 380000) {
					
					playServicesScript.IncrementAchievement ("ACHIEVEMENT_ID_COINS_2", 1);
					PlayerPrefs.SetInt ("CoinsCount",9);
					PlayerPrefs.Save ();
				}
			}

			else if (PlayerPrefs.GetInt ("CoinsCount") == 9) {
				if (PlayerPrefs.GetInt ("GameCoins") >= 440000) {
					
					playServicesScript.IncrementAchievement ("ACHIEVEMENT_ID_COINS_2", 1);
					PlayerPrefs.SetInt ("CoinsCount",10);
					PlayerPrefs.Save ();
				}
			}

			else if (PlayerPrefs.GetInt ("CoinsCount") == 10) {
				if (PlayerPrefs.GetInt ("GameCoins") >= 500000) {
					
					playServicesScript.IncrementAchievement ("ACHIEVEMENT_ID_COINS_2", 1);
					PlayerPrefs.SetInt ("GameCoins",PlayerPrefs.GetInt("GameCoins") + 50000);
					PlayerPrefs.SetInt ("CoinsCount",11);
					PlayerPrefs.Save ();
				}
			}

		} else {
			// The first call with no key only creates it at rung 1; checking starts on the next
			// frame.
			PlayerPrefs.SetInt ("CoinsCount",1);

		}
	}


	public void DoSwitchToCar()
	{
		// Restores normal time before scheduling the transformation, because Invoke delays run on
		// scaled time and would never elapse at time scale 0.
		Time.timeScale = 1f;
		FocusImg.SetActive (false);	
		foreach(GameObject go in LionCanvas) {
			go.SetActive(false);
		}

		// CarMode turns true here, at the start of the 9-second transformation, so ResumeGame
		// treats the player as in the car from this point.
		CarMode = true;
		StartAnim.SetActive (true);

		// Disabling and re-enabling the object triggers its enable-time behaviour again each time
		// the switch is used.
		SwitchSound.SetActive (false);
		SwitchSound.SetActive (true);

		Invoke ("StartAnimation",2);

	}

	void StartAnimation()
	{
		// The car object takes over the lion's current position and rotation, so it appears where
		// the lion stood. StartReverseAnimation copies the pose back the other way.
		OtherPlayer.position = CurrentPlayer.position; // Set target final position
		OtherPlayer.rotation = Quaternion.Euler(CurrentPlayer.eulerAngles.x, CurrentPlayer.eulerAngles.y, CurrentPlayer.eulerAngles.z);
		Controls [0].SetActive (false);
		Controls [1].SetActive (false);
		Controls [2].SetActive (false);
		Controls [3].SetActive (false);

		SwitchToCarObjects.SetActive (true);
		StartAnim.SetActive (false);
		// Second stage of the chain DoSwitchToCar (2 s) → StartAnimation (7 s) →
		// FinishConvertToCar; all controls stay hidden during the 7-second stage.
		Invoke ("FinishConvertToCar", 7);
	}

	void FinishConvertToCar()
	{
		Controls [0].SetActive (false);
		Controls [1].SetActive (false);
		Controls [2].SetActive (true);
		Controls [3].SetActive (true);
		SwitchToCarObjects.SetActive (false);
		CarCanvas.SetActive (true);

		// The first completed switch pays 5000 coins and creates SwitchBonus at 1. Each later
		// switch adds 1, and the count reaching exactly 15 pays 50000 coins once.
		if (PlayerPrefs.HasKey ("SwitchBonus")) {
			PlayerPrefs.SetInt ("SwitchBonus", PlayerPrefs.GetInt ("SwitchBonus") + 1);
			if (PlayerPrefs.GetInt ("SwitchBonus") == 15) {
				playServicesScript.UnlockAchievement ("ACHIEVEMENT_ID_SWITCH_15");

				PlayerPrefs.SetInt ("GameCoins", PlayerPrefs.GetInt ("GameCoins") + 50000);
				PlayerPrefs.Save ();
				playServicesScript.AddScoreToLeaderboard ("LEADERBOARD_ID_COINS", PlayerPrefs.GetInt ("GameCoins"));
			}
		} else {
			PlayerPrefs.SetInt ("GameCoins", PlayerPrefs.GetInt ("GameCoins") + 5000);
			playServicesScript.UnlockAchievement ("ACHIEVEMENT_ID_FIRST_SWITCH");
			PlayerPrefs.SetInt ("SwitchBonus", 1);
			PlayerPrefs.Save ();
			playServicesScript.AddScoreToLeaderboard ("LEADERBOARD_ID_COINS", PlayerPrefs.GetInt ("GameCoins"));
		}




		TransformerController.Instance.oncetimescale = false;


	}
		
	public void SwitchCarControl()
	{
		// Starts false each scene, so the first press sets useSteeringWheelForSteering to false
		// and the next press sets it back to true.
		boolcarcontrol = !boolcarcontrol;


		if(boolcarcontrol)
		{
			RCC_Settings.instance.useSteeringWheelForSteering = false;
		}
		else
		{
			RCC_Settings.instance.useSteeringWheelForSteering = true;
		}
	}

	public void ChangeButtonsorJoy()
	{
		ButtonorJoy = !ButtonorJoy;
		if(ButtonorJoy)
		{
			TouchControls[0].SetActive(true);
			TouchControls[1].SetActive(false);
		}
		else
		{
			TouchControls[1].SetActive(true);
			TouchControls[0].SetActive(false);
		}
	}

	public void SwitchToLion()
	{
		CarCanvas.SetActive (false);
		StartAnimCar.SetActive (true);
		CarMode = false;

		SwitchSound.SetActive (false);
		SwitchSound.SetActive (true);

		// Mirror of the car switch: SwitchToLion (2 s) → StartReverseAnimation (7 s) →
		// FinishConvertToLion, which restores Controls 0 and 1 and the lion canvases.
		Invoke ("StartReverseAnimation",2);


	}

	void StartReverseAnimation()
	{
		CurrentPlayer.position = OtherPlayer.position; // Set target final position
		CurrentPlayer.rotation = Quaternion.Euler(OtherPlayer.eulerAngles.x, OtherPlayer.eulerAngles.y, OtherPlayer.eulerAngles.z);
		Controls [0].SetActive (false);
		Controls [1].SetActive (false);
		Controls [2].SetActive (false);
		Controls [3].SetActive (false);

		SwitchBacktoLion.SetActive (true);
		StartAnimCar.SetActive (false);
		Invoke ("FinishConvertToLion", 7);
	}

	void FinishConvertToLion()
	{
		Controls [0].SetActive (true);
		Controls [1].SetActive (true);
		Controls [2].SetActive (false);
		Controls [3].SetActive (false);
		SwitchBacktoLion.SetActive (false);

		foreach(GameObject go in LionCanvas) {
			go.SetActive(true);
		}
	}



	/// <summary>
	/// Freezes time and shows CanvasGameplay[0].
	/// </summary>
	void DoneLevel1()
	{
		Time.timeScale = 0;
		CanvasGameplay [0].SetActive (true);
	}

	void EnableLevel3()
	{
		foreach(GameObject go in LionCanvas) {
			go.SetActive(true);
		}
		Controls [1].SetActive (true);
	}

	public void HomeButton()
	{
		if(PlayerPrefs.GetInt("RemoveAds") == 0)
		{
			AdsManager.Instance.hideBanner();
		}
		// Loads the Menu scene. The ad banner is only touched when the RemoveAds key is 0 or
		// absent.
		SceneManager.LoadScene("Menu");
	}

	public void NextButton()
	{
		if(PlayerPrefs.GetInt("RemoveAds") == 0)
		{
			AdsManager.Instance.hideBanner();
		}
		// Static flag set before the scene change so the menu scene can read it after loading.
		MenuController.nextpressed = true;
		SceneManager.LoadScene("Menu");
	}

	public void Restart()
	{
		if(PlayerPrefs.GetInt("RemoveAds") == 0)
		{
			AdsManager.Instance.hideBanner();
		}

		ClickSound.SetActive (false);
		ClickSound.SetActive (true);
		// Reloading the active scene rebuilds this manager, which resets the once flags and the
		// timer through Start; the static adcount is kept.
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void GamePause()
	{
		// Pausing only stops the countdown and swaps the UI; the time scale is not changed here.
		Timer = false;
		ClickSound.SetActive (false);
		ClickSound.SetActive (true);

		FadeImage.SetActive (false);
		FadeImage.SetActive (true);
		CanvasGameplay [1].SetActive (true);
		Controls [1].SetActive (false);
		Controls [3].SetActive (false);
		CarCanvas.SetActive (false);

		foreach(GameObject go in LionCanvas) {
			go.SetActive(false);
		}

		GameplaySound.SetActive (false);

		Invoke ("DisableFadeImage",2);
		// Ads are delayed 0.5 seconds and the fade overlay is cleared after 2 seconds, both
		// measured in scaled time.
		Invoke ("PauseAds",0.5f);
	}

	void PauseAds()
	{
		if(PlayerPrefs.GetInt("RemoveAds") == 0)
		{
			AdsManager.Instance.showHeyzap();
			AdsManager.Instance.showBanner();
		}
	}

	void DisableFadeImage()
	{
		FadeImage.SetActive (false);
	}

	public void ResumeGame()
	{
		Timer = true;
		ClickSound.SetActive (false);
		ClickSound.SetActive (true);
		FadeImage.SetActive (false);
		FadeImage.SetActive (true);
		CanvasGameplay [1].SetActive (false);
		// Restores whichever control set matches CarMode. Each set's half of Controls and its
		// canvases come back, along with the gameplay sound.
		if (Instance.CarMode) {
			Controls [3].SetActive (true);
			CarCanvas.SetActive (true);
		} else {
			Controls [1].SetActive (true);

			foreach(GameObject go in LionCanvas) {
				go.SetActive(true);
			}

		}

		GameplaySound.SetActive (true);

		ResumeAds();
	}

	void ResumeAds()
	{
		if(PlayerPrefs.GetInt("RemoveAds") == 0)
		{
			AdsManager.Instance.hideBanner();
		}
	}

	public void GameComplete()
	{

		// Also called from CheckLevelComplete at most once per scene, guarded by once; it hides
		// the level, controls and sound and shows CanvasGameplay[3].
		foreach(GameObject al in Levels) {
			al.SetActive(false);
		}

		FadeImage.SetActive (false);
		FadeImage.SetActive (true);
		CanvasGameplay [3].SetActive (true);
		Controls [1].SetActive (false);
		Controls [3].SetActive (false);
		CarCanvas.SetActive (false);

		foreach(GameObject go in LionCanvas) {
			go.SetActive(false);
		}

		GameplaySound.SetActive (false);

		Invoke ("DisableFadeImage",2);
		Invoke ("CompleteAds",0.5f);
	}

	void CompleteAds()
	{
		if(PlayerPrefs.GetInt("RemoveAds") == 0)
		{
			AdsManager.Instance.showUnityAdmob();
			AdsManager.Instance.showBanner();
		}
	}

	public void GameFailed()
	{
		foreach(GameObject al in Levels) {
			al.SetActive(false);
		}
		// Unlike pause and complete, failure hides all four Controls entries.
		foreach(GameObject go in Controls) {
			go.SetActive(false);
		}
		FadeImage.SetActive (false);
		FadeImage.SetActive (true);
		CanvasGameplay [2].SetActive (true);

		CarCanvas.SetActive (false);

		foreach(GameObject go in LionCanvas) {
			go.SetActive(false);
		}

		GameplaySound.SetActive (false);
		Invoke ("DisableFadeImage",2);
		Invoke ("FailedAds",0.5f);
	}

	void FailedAds()
	{
		// Counts every failure, but only the third triggers the interstitial path and resets to 0.
		// For example, failures 1 and 2 do nothing, failure 3 shows the ads when RemoveAds is 0,
		// and failure 4 starts the count again.
		adcount++;
		if(adcount == 3)
		{
			Debug.LogError("Interstitial");
			if(PlayerPrefs.GetInt("RemoveAds") == 0)
			{
				AdsManager.Instance.ShowInterstitail();
				AdsManager.Instance.showBanner();
			}
			adcount = 0;
		}
	}

    public void sharebutton()
    {
        SocialNetworks.ShareURL("Robotic Lion Fight", shareurl);

    }

	public void ResetGame()
	{
		ResetDialogue.SetActive (true);
	}

	public void ResetYes()
	{
		// Deletes every PlayerPrefs key. This clears unlocks, coins, CoinsCount, SwitchBonus,
		// GameComplete and playfirst, so the instruction panel can show again.
		PlayerPrefs.DeleteAll ();

		ResetDialogue.SetActive (false);
        showbutton2.SetActive(false);
	}

	public void ResetNo()
	{
		ResetDialogue.SetActive (false);
	}

	public void OkInstructionPanel()
	{
		CanvasGameplay[4].SetActive(false);
		// Undoes the freeze from ShowDialogueInstruction, letting the countdown and Invoke timers
		// run again.
		Time.timeScale = 1;
	}

	public void purchase(string id)
	{
		// Forwards the product id unchanged to PurchaseHandler.
		PurchaseHandler.instance.Purchase (id);
	}
}
