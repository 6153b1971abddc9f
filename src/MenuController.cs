/*
 * Runs the front-end menu by turning panels in CanvasMenu on and off, and keeps coins, unlocked
 * levels, the chosen level, sound, music and weather in PlayerPrefs. Start chooses the first
 * panel. It opens the store when the static nextpressed flag was set before the scene loaded, or
 * the main menu once GameCoins exists. Otherwise it shows a first-run panel with time frozen until
 * ClaimButton. Playing follows a fixed chain: level selection, SelectLevel, the level purchase
 * panel, mode selection, Day or Night, a loading panel, then a scene load five seconds later. Each
 * handler toggles ButtonClick off and on so its enable-time behaviour repeats per press.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class MenuController : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so other scripts can reach the menu once this object has woken; a later
	/// instance replaces it.
	/// </summary>
	public static MenuController instance;

	public GameObject[] CanvasMenu;
	public GameObject StoreItems;
	public GameObject MenuCam;
	public GameObject MenuCar;
	public GameObject ButtonClick;
	public Text Coins;

	public GameObject[] NextPrevLevels;
	public GameObject[] SoundMusic;
	public GameObject[] Levels;

	public GameObject LockImage;

	/// <summary>
	/// Static, so it survives a scene load; when true at Start the menu opens straight on the store
	/// and the flag is cleared.
	/// </summary>
	public static bool nextpressed;

	/// <summary>
	/// Position in Levels of the level panel on show, 0 to 5, shared by the level selection methods
	/// and by NextLevel and PrevLevel.
	/// </summary>
	int index;

	int temppanel;

	int TempLevelToLoad;

	public string Morelink;

	void Awake()
	{
		instance = this;
	}

	void Start () {

		index = 0;

		foreach (GameObject obj in CanvasMenu) {
			obj.SetActive (false);
		}
			
			
		if (nextpressed) {
			GotoStoreSelection ();
			nextpressed = false;
		} else if (PlayerPrefs.HasKey ("GameCoins")) {
			MenuCar.GetComponent<AudioSource> ().enabled = true;
			CanvasMenu [1].SetActive (true);
		} else {
			// First run, with no GameCoins key yet; time stays frozen until ClaimButton sets
			// timeScale back to 1.
			Time.timeScale = 0.0f;

			PlayerPrefs.SetInt ("UnlockedLevels", 1);
			PlayerPrefs.Save ();

			CanvasMenu [0].SetActive (true);

			PlayerPrefs.SetInt ("Sound", 1);
			PlayerPrefs.SetInt ("Music", 1);
			PlayerPrefs.SetInt ("WeatherMode", 1);
			PlayerPrefs.Save ();
		}

	}

	void Update()
	{
		// Escape only counts on the main menu (panel 1) or the quit panel (panel 6) and toggles
		// between the two.
		if (CanvasMenu [1].activeInHierarchy || CanvasMenu [6].activeInHierarchy) {
			
			if (Input.GetKeyDown(KeyCode.Escape)) {

				if (CanvasMenu [1].activeInHierarchy) {
					CanvasMenu [1].SetActive (false);
					MenuCam.SetActive (false);
					CanvasMenu [6].SetActive (true);
					// Ads wait half a second; HideQuitAds cancels this pending call, so going back
					// within that time shows none.
					Invoke ("QuitAds", .5f);
				} else {
					CanvasMenu [1].SetActive (true);
					MenuCam.SetActive (true);
					CanvasMenu [6].SetActive (false);
					HideQuitAds ();
				}

				ButtonClick.SetActive (false);
				ButtonClick.SetActive (true);


			}

		}
			
			

		// Refreshed every frame; GetInt yields 0 while GameCoins has never been set.
		Coins.text = PlayerPrefs.GetInt ("GameCoins").ToString ();
	}

	void QuitAds()
	{
		if(PlayerPrefs.GetInt("RemoveAds") == 0)
		{
			AdsManager.Instance.showHeyzap();
			AdsManager.Instance.showBanner();
		}
	}

	void HideQuitAds()
	{
		CancelInvoke ("QuitAds");
		if(PlayerPrefs.GetInt("RemoveAds") == 0)
		{
			AdsManager.Instance.hideBanner();
		}
	}

	public void StartButtonPress()
	{
		StoreItems.SetActive (true);
		CanvasMenu [1].SetActive (false);
		CanvasMenu [2].SetActive (true);
		MenuCam.SetActive (false);

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}

	public void BackToMainButton()
	{
		CanvasMenu [1].SetActive (true);
		CanvasMenu [2].SetActive (false);
		StoreItems.SetActive (false);
		MenuCam.SetActive (true);

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}

	public void ClaimButton()
	{
		// Writing GameCoins also makes the HasKey check in Start pass, so later launches skip this
		// first-run panel.
		PlayerPrefs.SetInt ("GameCoins", 10000);
		PlayerPrefs.Save ();
		CanvasMenu [0].SetActive (false);
		CanvasMenu [1].SetActive (true);
		MenuCar.GetComponent<AudioSource> ().enabled = true;
		Time.timeScale = 1.0f;

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);

		// achievements for newly downloaded users i.e this is just downloaded app
		playServicesScript.UnlockAchievement ("ACHIEVEMENT_ID_PLACEHOLDER");

	}

	public void GotoPurchaseCharacter()
	{
		CanvasMenu [2].SetActive (false);
		StoreItems.SetActive (false);
		CanvasMenu [9].SetActive (true);

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}

	public void ExitPurchaseCharacter()
	{
		CanvasMenu [9].SetActive (false);
		GotoLevelSelection ();

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}

	public void GotoLevelSelection()
	{
		CanvasMenu [2].SetActive (false);
		CanvasMenu [3].SetActive (true);
		StoreItems.SetActive (false);

		foreach (GameObject obj in Levels) {
			obj.SetActive (false);
		}

		// Opens on the highest unlocked level, e.g. UnlockedLevels 3 gives index 2;
		// NextPrevLevels[0] steps forward and [1] back, hidden at the ends 5 and 0.
		index = PlayerPrefs.GetInt ("UnlockedLevels") - 1;


		Levels [index].SetActive (true);

		NextPrevLevels [0].SetActive (true);
		NextPrevLevels [1].SetActive (true);
		if (index == 0) {
			NextPrevLevels [1].SetActive (false);
		} else if (index == 5) {
			NextPrevLevels [0].SetActive (false);
		}

		// The panel opened here is always an unlocked one, so the lock is cleared.
		LockImage.SetActive (false);

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}

	public void BackToLevelSelection()
	{
		CanvasMenu [7].SetActive (false);
		CanvasMenu [3].SetActive (true);
		StoreItems.SetActive (false);

		foreach (GameObject obj in Levels) {
			obj.SetActive (false);
		}

		// Same setup as GotoLevelSelection, but entered from mode selection (panel 7) instead of
		// the store.
		index = PlayerPrefs.GetInt ("UnlockedLevels") - 1;


		Levels [index].SetActive (true);

		NextPrevLevels [0].SetActive (true);
		NextPrevLevels [1].SetActive (true);
		if (index == 0) {
			NextPrevLevels [1].SetActive (false);
		} else if (index == 5) {
			NextPrevLevels [0].SetActive (false);
		}

		LockImage.SetActive (false);

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}

	public void GotoStoreSelection()
	{
		CanvasMenu [3].SetActive (false);
		CanvasMenu [2].SetActive (true);
		StoreItems.SetActive (true);

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}

	public void NextLevel()
	{
		// At 5 the index stays and the forward button hides; stepping from 4 to 5 leaves it
		// visible until the next press.
		if (index < 5) {
			index += 1;
			NextPrevLevels [0].SetActive (true);
			NextPrevLevels [1].SetActive (true);
		} else {
			NextPrevLevels [0].SetActive (false);
		}

		foreach (GameObject obj in Levels) {
			obj.SetActive (false);
		}
		Levels [index].SetActive (true);

		// A level (1-based) is locked when it is above the unlock count, e.g. 3 unlocked leaves
		// index 3 (level 4) locked.
		if (index + 1 <= PlayerPrefs.GetInt ("UnlockedLevels")) {
			LockImage.SetActive (false);
		} else {
			LockImage.SetActive (true);
		}


		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}

	public void PrevLevel()
	{
		// Mirror of NextLevel: at 0 the index stays and the back button hides.
		if (index > 0) {
			index -= 1;
			NextPrevLevels [1].SetActive (true);
			NextPrevLevels [0].SetActive (true);
		} else {
			NextPrevLevels [1].SetActive (false);
		}

		foreach (GameObject obj in Levels) {
			obj.SetActive (false);
		}
		Levels [index].SetActive (true);

		if (index + 1 <= PlayerPrefs.GetInt ("UnlockedLevels")) {
			LockImage.SetActive (false);
		} else {
			LockImage.SetActive (true);
		}


		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}

	public void SelectLevel(int no)
	{
		// only unlocked levels can be selected
		if (!LockImage.activeInHierarchy) {
			TempLevelToLoad = no;
			// UserLevel keeps the chosen level for the scene loaded later; no is stored exactly as
			// the button passes it.
			PlayerPrefs.SetInt ("UserLevel", no);

			GotoPurchaseLevels ();
		}

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}

	public void MoreApps()
	{
		Application.OpenURL (Morelink);

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}

	// inapp

	public void OpenInapp()
	{
		// Every panel, the main menu included, is hidden so only the in-app panel (4) shows.
		foreach (GameObject obj in CanvasMenu) {
			obj.SetActive (false);
		}

		MenuCam.SetActive (true);
		CanvasMenu [4].SetActive (true);

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}

	public void CloseInapps()
	{
		foreach (GameObject obj in CanvasMenu) {
			obj.SetActive (false);
		}

		StoreItems.SetActive (false);
		MenuCam.SetActive (true);
		CanvasMenu [4].SetActive (false);
		CanvasMenu [1].SetActive (true);

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}

	// Quit

	public void YesPressed()
	{
		Application.Quit ();

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}

	public void NoPressed()
	{
		CanvasMenu [6].SetActive (false);

		MenuCam.SetActive (true);
		CanvasMenu [1].SetActive (true);

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
		HideQuitAds ();
	}

	// Settings

	public void SettingPressed()
	{
		CanvasMenu [5].SetActive (true);

		MenuCam.SetActive (false);
		CanvasMenu [1].SetActive (false);

		// Values other than 0 or 1 leave both sound icons as they were.
		if (PlayerPrefs.GetInt ("Sound") == 1) {

			SoundMusic [1].SetActive (true);
			SoundMusic [0].SetActive (false);

		} else if (PlayerPrefs.GetInt ("Sound") == 0) {

			SoundMusic [0].SetActive (true);
			SoundMusic [1].SetActive (false);
		}


		if (PlayerPrefs.GetInt ("Music") == 1) {

			SoundMusic [3].SetActive (true);
			SoundMusic [2].SetActive (false);

		} else if (PlayerPrefs.GetInt ("Music") == 0) {

			SoundMusic [2].SetActive (true);
			SoundMusic [3].SetActive (false);
		}

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);

	}

	public void CloseSettings()
	{
		CanvasMenu [5].SetActive (false);

		MenuCam.SetActive (true);
		CanvasMenu [1].SetActive (true);

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}

	// Sound

	public void SoundOn()
	{

		// Shows icon 0 and stores 0; SettingPressed maps a stored 0 to the same icon.
		SoundMusic [0].SetActive (true);
		SoundMusic [1].SetActive (false);

		PlayerPrefs.SetInt ("Sound", 0);

	}

	public void SoundOff()
	{
		SoundMusic [1].SetActive (true);
		SoundMusic [0].SetActive (false);

		PlayerPrefs.SetInt ("Sound", 1);

		// Reloads the active scene after storing the value, restarting every object in it.
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);

	}

	// Music

	public void MusicOn()
	{
		SoundMusic [2].SetActive (true);
		SoundMusic [3].SetActive (false);

		PlayerPrefs.SetInt ("Music", 0);

	}

	public void MusicOff()
	{
		SoundMusic [3].SetActive (true);
		SoundMusic [2].SetActive (false);

		PlayerPrefs.SetInt ("Music", 1);
	}

	void GotoPurchaseLevels(){

		CanvasMenu[3].SetActive(false);
		CanvasMenu [10].SetActive (true);

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}



	public void ExitPurchaseLevels(){

		CanvasMenu [10].SetActive (false);
		// Moves on to mode selection (panel 7), whose Day or Night choice starts loading.
		GotoModeSelection ();

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}




	void GotoModeSelection(){

		CanvasMenu[3].SetActive(false);
		CanvasMenu [7].SetActive (true);

			ButtonClick.SetActive (false);
			ButtonClick.SetActive (true);
	}


	public void DayPressed()
	{
		// DayPressed stores 1 and NightPressed stores 0 in WeatherMode before loading starts.
		PlayerPrefs.SetInt ("WeatherMode", 1);

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);

		StartLoading ();
		LoadingAds (); // int ad
	}

	public void NightPressed()
	{
		PlayerPrefs.SetInt ("WeatherMode", 0);

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);

		StartLoading ();
		LoadingAds (); // int ad
	}

	// Loading Screen

	void StartLoading()
	{
		CanvasMenu [7].SetActive (false);
		CanvasMenu [8].SetActive (true);
		// Invoke runs on scaled time, so the five seconds only pass while timeScale is above zero.
		Invoke ("LoadGameplay", 5);
	}

	void LoadingAds()
	{
		// Ads show only while RemoveAds is 0, which is also what GetInt returns when the key is
		// missing.
		if(PlayerPrefs.GetInt("RemoveAds") == 0)
		{
			AdsManager.Instance.ShowInterstitail();
			AdsManager.Instance.showBanner();
		}
	}


	// Gameplay

	void LoadGameplay()
	{
		// The Tutorial key only has to exist; without it the tutorial scene loads instead of
		// Gameplay.
		if (PlayerPrefs.HasKey ("Tutorial")) {
			SceneManager.LoadScene ("Gameplay");
		} else {	
			SceneManager.LoadScene ("Tutorial");
		}
	}


	public void showrewardedvideo()
	{
		AdsManager.Instance.ShowRewardedUnityADS ();
	}

	public void purchase(string id)
	{
		PurchaseHandler.instance.Purchase (id);
	}


}
