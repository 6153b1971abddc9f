/*
 * Drives the Splash and Menu scenes through Play's scripted steps (waits, key presses, named
 * button clicks) and checks the panels shown, saved PlayerPrefs, Time.timeScale, audio sources and
 * printed log lines that follow. Each test starts a scene with Play.Begin, sometimes seeding
 * preferences such as the Returning set, then alternates Play.Run steps with assertions. Step
 * order inside a test matters, because later clicks assume the panel that earlier ones left open.
 * PlayerLoop.Load switches scenes mid-test while saved preferences persist, which is how the
 * first-launch and audio tests check that choices survive a reload.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
	/// <summary>
	/// Preferences of a player who has already claimed the welcome coins: 10000 coins, three levels
	/// unlocked, and sound and music on. Tests seeded with it skip the Welcome panel, and level
	/// selection opens on Level3.
	/// </summary>
	static readonly (string, int)[] Returning = { ("GameCoins", 10000), ("UnlockedLevels", 3), ("Sound", 1), ("Music", 1) };

	[Fact]
	public void FirstLaunchShowsTheWelcomePausedUntilClaim () {
		Play.Begin ("Splash");
		// The splash loads the menu at the five-second mark, so 5.1 s lands just after the switch.
		Play.Run ("wait 5.1");
		Assert.True (Play.Shown ("Welcome"));
		Assert.False (Play.Shown ("MainMenu"));
		// The Welcome panel holds the game paused with time scale 0 until the coins are claimed.
		Assert.Equal (0f, Time.timeScale);
		// A first launch seeds these keys with 1, while GameCoins is only written by the claim
		// below.
		foreach (string key in new[] { "UnlockedLevels", "Sound", "Music", "WeatherMode" }) {
			Assert.Equal (1, PlayerPrefs.GetInt (key));
		}
		// The claim writes 10000 coins, swaps Welcome for MainMenu, restores time scale 1 and
		// prints an achievement unlock.
		Play.Run ("click MenuController ClaimButton");
		Assert.Equal (10000, PlayerPrefs.GetInt ("GameCoins"));
		Assert.True (Play.Shown ("MainMenu"));
		Assert.False (Play.Shown ("Welcome"));
		Assert.Equal (1f, Time.timeScale);
		Assert.Contains ("UnlockAchievement ACHIEVEMENT_ID_PLACEHOLDER", Play.Printed);

		// Once the claim is saved, a reload must go straight to MainMenu, with the menu car's
		// sound enabled under the saved Sound value of 1.
		PlayerLoop.Load ("Menu");
		Play.Run ("wait 0.02");
		Assert.True (Play.Shown ("MainMenu"));
		Assert.True (Play.Find ("MenuCar").GetComponent<AudioSource> ().enabled);
	}

	[Fact]
	public void EscapeTogglesTheQuitPanelWithAdsAndYesQuits () {
		Play.Begin ("Menu", Returning);
		Play.Run ("wait 0.02");
		// The label shows GameCoins and is refreshed while the scene runs: a changed preference
		// appears within one 0.02 s step.
		Assert.Equal ("10000", Play.Find ("Coins").GetComponent<Text> ().text);
		PlayerPrefs.SetInt ("GameCoins", 12345);
		Play.Run ("wait 0.02");
		Assert.Equal ("12345", Play.Find ("Coins").GetComponent<Text> ().text);

		// Escape on the main menu swaps it for the Quit panel. The ad calls are delayed, printed
		// within 0.5 s but not at once, the interstitial before the banner.
		Play.Run ("key Escape");
		Assert.True (Play.Shown ("Quit"));
		Assert.False (Play.Shown ("MainMenu"));
		Assert.DoesNotContain ("showHeyzap", Play.Printed);
		Play.Run ("wait 0.5");
		Assert.Contains ("AdsManager: showHeyzap\nAdsManager: showBanner", Play.Printed);
		// A second Escape while Quit is open closes it and hides the banner.
		Play.Run ("key Escape");
		Assert.True (Play.Shown ("MainMenu"));
		Assert.False (Play.Shown ("Quit"));
		Assert.Contains ("hideBanner", Play.Printed);

		// NoPressed closes the Quit panel the same way Escape does.
		Play.Run ("key Escape", "click MenuController NoPressed");
		Assert.True (Play.Shown ("MainMenu"));
		Play.Run ("key Escape");
		// Host.Run reports false for the YesPressed click, and PlayerLoop.Quit records the quit
		// request.
		Assert.False (Host.Run ("click MenuController YesPressed"));
		Assert.True (PlayerLoop.Quit);
	}

	[Fact]
	public void EscapeActsOnlyOnTheMainMenuAndQuitPanelAndNoAdsOnceRemoved () {
		// RemoveAds is 1 here, so no AdsManager line may appear even after the Quit panel stays
		// open for a second.
		Play.Begin ("Menu", ("GameCoins", 10000), ("UnlockedLevels", 1), ("RemoveAds", 1));
		// Escape is ignored while Settings is open, so Quit must not appear.
		Play.Run ("click MenuController SettingPressed", "key Escape");
		Assert.True (Play.Shown ("Settings"));
		Assert.False (Play.Shown ("Quit"));
		// After settings close, Escape opens Quit, the 1 s wait is long enough for the delayed
		// ads, and the next Escape returns to MainMenu.
		Play.Run ("click MenuController CloseSettings", "key Escape", "wait 1", "key Escape");
		Assert.True (Play.Shown ("MainMenu"));
		Assert.DoesNotContain ("AdsManager", Play.Printed);
	}

	[Fact]
	public void SettingsSaveTheSwitchesAndAudioSettingsFollowThem () {
		Play.Begin ("Menu", Returning);
		Play.Run ("click MenuController SettingPressed");
		// The Sound1 and Music1 icons reflect the saved value 1 from Returning.
		Assert.True (Play.Shown ("Sound1") && Play.Shown ("Music1"));
		Assert.False (Play.Shown ("Sound0") || Play.Shown ("Music0"));
		// Each button is named after the state it leaves: MusicOn is pressed while music is on and
		// saves 0 and disables the Music source, while MusicOff saves 1 and re-enables it.
		Play.Run ("click MenuController MusicOn");
		Assert.Equal (0, PlayerPrefs.GetInt ("Music"));
		Assert.True (Play.Shown ("Music0"));
		Assert.False (Play.Find ("Music").GetComponent<AudioSource> ().enabled);
		Play.Run ("click MenuController SoundOn");
		Assert.Equal (0, PlayerPrefs.GetInt ("Sound"));
		Assert.False (Play.Find ("Sound").GetComponent<AudioSource> ().enabled);
		Play.Run ("click MenuController MusicOff");
		Assert.Equal (1, PlayerPrefs.GetInt ("Music"));
		Assert.True (Play.Find ("Music").GetComponent<AudioSource> ().enabled);

		// SoundOff reloads the Menu scene rather than only re-enabling the source. The old
		// MenuController object is destroyed, so Unity's destroyed-object check makes it read as
		// false, and the log shows the reload.
		GameObject before = Play.Find ("MenuController");
		Play.Run ("click MenuController SoundOff");
		Assert.Equal (1, PlayerPrefs.GetInt ("Sound"));
		Assert.False (before);
		Assert.Contains ("Scene Menu loaded", Play.Printed);
		Assert.True (Play.Find ("Sound").GetComponent<AudioSource> ().enabled);
		// Settings still open and close normally after the reload.
		Play.Run ("click MenuController SettingPressed", "click MenuController CloseSettings");
		Assert.True (Play.Shown ("MainMenu"));
		Assert.False (Play.Shown ("Settings"));

		// Off, the click sounds of every scene and the Gameplay music stay silent.
		Play.Run ("click MenuController SettingPressed", "click MenuController SoundOn", "click MenuController MusicOn", "click MenuController CloseSettings");
		Assert.False (Play.Find ("ButtonClick").GetComponent<AudioSource> ().enabled);
		// Loading other scenes keeps PlayerPrefs, so Tutorial and Gameplay start with Sound and
		// Music already saved as 0.
		PlayerLoop.Load ("Tutorial");
		Play.Run ("click TutorialManager ContinuePress");
		Assert.False (Play.Find ("ClickSound").GetComponent<AudioSource> ().enabled);
		PlayerLoop.Load ("Gameplay");
		Play.Run ("wait 0.02");
		Assert.False (Play.Find ("GameplaySound").GetComponent<AudioSource> ().enabled);
		Play.Run ("click GameManager GamePause");
		Assert.False (Play.Find ("ClickSound").GetComponent<AudioSource> ().enabled);
	}

	[Fact]
	public void LevelSelectionLeadsThroughDayOrNightToTheTutorialThenGameplay () {
		Play.Begin ("Menu", Returning);
		// Start opens the Store first, and GotoLevelSelection then shows the highest unlocked
		// level, 3 from Returning.
		Play.Run ("click MenuController StartButtonPress");
		Assert.True (Play.Shown ("Store"));
		Play.Run ("click MenuController GotoLevelSelection");
		Assert.True (Play.Shown ("Level3"));
		Assert.False (Play.Shown ("LockImage"));
		// Level 4 lies past UnlockedLevels 3, so it shows the lock, and selecting it leaves
		// LevelSelection open with UserLevel still 0.
		Play.Run ("click MenuController NextLevel");
		Assert.True (Play.Shown ("Level4") && Play.Shown ("LockImage"));
		Play.Run ("click MenuController SelectLevel 4");
		Assert.True (Play.Shown ("LevelSelection"));
		Assert.Equal (0, PlayerPrefs.GetInt ("UserLevel"));
		// Two PrevLevel clicks step from 4 to 3 to 2. An unlocked level saves its number in
		// UserLevel and opens PurchaseLevels, whose exit leads to DayNight.
		Play.Run ("click MenuController PrevLevel", "click MenuController PrevLevel");
		Assert.True (Play.Shown ("Level2"));
		Assert.False (Play.Shown ("LockImage"));
		Play.Run ("click MenuController SelectLevel 2");
		Assert.Equal (2, PlayerPrefs.GetInt ("UserLevel"));
		Assert.True (Play.Shown ("PurchaseLevels"));
		Play.Run ("click MenuController ExitPurchaseLevels");
		Assert.True (Play.Shown ("DayNight"));
		// Going back shows the highest unlocked level, 3, not the level last viewed.
		Play.Run ("click MenuController BackToLevelSelection");
		Assert.True (Play.Shown ("Level3"));
		// Night saves WeatherMode 0 (Day saves 1, below), shows Loading and prints the
		// interstitial call before the banner call.
		Play.Run ("click MenuController SelectLevel 3", "click MenuController ExitPurchaseLevels", "click MenuController NightPressed");
		Assert.Equal (0, PlayerPrefs.GetInt ("WeatherMode"));
		Assert.True (Play.Shown ("Loading"));
		Assert.Contains ("ShowInterstitail\nAdsManager: showBanner", Play.Printed);
		// The scene changes 5 s after the press: still Menu at 4.9 s, Tutorial by 5.0 s while the
		// Tutorial key is unset.
		Play.Run ("wait 4.9");
		Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
		Play.Run ("wait 0.1");
		Assert.Equal ("Tutorial", SceneManager.GetActiveScene ().name);

		// With Tutorial saved as 1, the same path leads straight to Gameplay.
		PlayerPrefs.SetInt ("Tutorial", 1);
		PlayerLoop.Load ("Menu");
		Play.Run ("click MenuController GotoLevelSelection", "click MenuController SelectLevel 3", "click MenuController ExitPurchaseLevels", "click MenuController DayPressed", "wait 5");
		Assert.Equal (1, PlayerPrefs.GetInt ("WeatherMode"));
		Assert.Equal ("Gameplay", SceneManager.GetActiveScene ().name);
		PlayerLoop.Load ("Menu");
		// BackToMainButton leaves the Store for MainMenu, and the whole run must raise no
		// exception.
		Play.Run ("click MenuController StartButtonPress", "click MenuController BackToMainButton");
		Assert.True (Play.Shown ("MainMenu"));
		Assert.Empty (PlayerLoop.Exceptions);
	}

	[Fact]
	public void LevelArrowsStopAtBothEnds () {
		// With six levels unlocked, the view opens on Level6 with the NextLevel arrow hidden, and
		// a NextLevel click changes nothing.
		Play.Begin ("Menu", ("GameCoins", 10000), ("UnlockedLevels", 6));
		Play.Run ("click MenuController GotoLevelSelection");
		Assert.True (Play.Shown ("Level6"));
		Assert.False (Play.Shown ("NextLevel"));
		Play.Run ("click MenuController NextLevel");
		Assert.True (Play.Shown ("Level6"));
		// Going back re-reads UnlockedLevels, so lowering it to 1 opens Level1 with PrevLevel
		// hidden and no lock.
		PlayerPrefs.SetInt ("UnlockedLevels", 1);
		Play.Run ("click MenuController BackToLevelSelection");
		Assert.True (Play.Shown ("Level1"));
		Assert.False (Play.Shown ("PrevLevel"));
		Play.Run ("click MenuController PrevLevel");
		Assert.True (Play.Shown ("Level1"));
		Assert.False (Play.Shown ("PrevLevel"));
		Assert.False (Play.Shown ("LockImage"));
	}

	[Fact]
	public void InAppPanelPurchaseIsNotPaidAndOtherButtonsReachTheirServices () {
		Play.Begin ("Menu", Returning);
		Play.Run ("click MenuController OpenInapp");
		Assert.True (Play.Shown ("InApp"));
		Assert.False (Play.Shown ("MainMenu"));
		// The purchase handler reports remove_ads as not paid, so neither RemoveAds nor GameCoins
		// changes.
		Play.Run ("click MenuController purchase remove_ads");
		Assert.Contains ("PurchaseHandler: Purchase remove_ads: not paid", Play.Printed);
		Assert.Equal (0, PlayerPrefs.GetInt ("RemoveAds"));
		Assert.Equal (10000, PlayerPrefs.GetInt ("GameCoins"));
		// Rewarded video and MoreApps show up only as printed service calls, and CloseInapps
		// returns to MainMenu.
		Play.Run ("click MenuController showrewardedvideo", "click MenuController MoreApps", "click MenuController CloseInapps");
		Assert.Contains ("AdsManager: ShowRewardedUnityADS", Play.Printed);
		Assert.Contains ("Application.OpenURL https://example.com/more-games", Play.Printed);
		Assert.True (Play.Shown ("MainMenu"));
		Assert.False (Play.Shown ("InApp"));
	}
}
