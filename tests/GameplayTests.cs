/*
 * Tests the Gameplay scene through host commands: each level's starting state, the first-play
 * instructions, failing on time-out, the rewards for clearing a level, the last level, the coin
 * ladder, and the pause and end buttons. Results are read from scene objects, from PlayerPrefs and
 * from the printed text that Count tallies. After reloading Gameplay, tests reread
 * GameManager.Instance so their checks reach the new scene's manager.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameplayTests {
	/// <summary>
	/// Regex.Escape makes the text match literally, so a dot counts only as a dot. Matches do not
	/// overlap.
	/// </summary>
	static int Count (string text) { return Regex.Matches (Play.Printed, Regex.Escape (text)).Count; }

	/// <summary>
	/// The columns are: level, starting mission time, enemy count text, whether the fence shows,
	/// and WeatherMode (1 for day, 0 for night).
	/// </summary>
	[Theory]
	[InlineData (1, 120f, "3", true, 1)]
	[InlineData (2, 180f, "3", true, 0)]
	[InlineData (3, 240f, "6", false, 1)]
	[InlineData (4, 210f, "5", true, 0)]
	[InlineData (5, 150f, "5", true, 1)]
	[InlineData (6, 240f, "5", true, 0)]
	public void EachLevelStartsWithItsObjectTimeEnemiesFenceAndSky (int level, float time, string enemies, bool fence, int weather) {
		GameManager game = Play.Level (level, ("WeatherMode", weather));
		for (int i = 1; i <= 6; i++) {
			Assert.Equal (i == level, Play.Shown ("Level" + i));
		}
		Assert.InRange (game.MissionTime, time - 0.03f, time);
		Assert.Equal (enemies, game.TotalEnemies.text);
		Assert.Equal (fence, Play.Shown ("Fence"));
		Assert.Equal (weather == 1 ? "Day" : "Night", RenderSettings.skybox.name);
		Color light = Play.Find ("DirectionalLight").GetComponent<Light> ().color;
		// Light colours are compared in 0 to 255 units after rounding: 233 grey by day, and 15,
		// 108, 186 by night.
		Assert.Equal (weather == 1 ? new[] { 233, 233, 233 } : new[] { 15, 108, 186 }, new[] { light.r, light.g, light.b }.Select (c => (int)System.Math.Round (c * 255)));
		Assert.True (Play.Find ("Buttons").activeSelf);
		Assert.False (Play.Find ("Joystick").activeSelf);
		Assert.Empty (PlayerLoop.Exceptions);
	}

	[Fact]
	public void LevelOneSendsEnemiesToTargetsAndShowsInstructionsOnFirstPlayLevelThreeWaitsForControls () {
		GameManager game = Play.Level (1);
		// Clearing the preferences and reloading with UserLevel 1 makes this a first play, so
		// playfirst is unset.
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetInt ("UserLevel", 1);
		PlayerLoop.Load ("Gameplay");
		Play.Run ("wait 0.02");
		game = GameManager.Instance;
		for (int i = 0; i < 3; i++) {
			Assert.Same (game.TargetObjects [i].transform, game.Enemies [i].GetComponent<EnemyController> ().TargetObject);
		}
		// The instructions appear at 15 s, freeze time and store playfirst. After OK, time runs
		// again, and a restart followed by 16 s shows them no more.
		Play.Run ("wait 14.9");
		Assert.False (Play.Shown ("Instructions"));
		Play.Run ("wait 0.1");
		Assert.True (Play.Shown ("Instructions"));
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal (1, PlayerPrefs.GetInt ("playfirst"));
		Play.Run ("click GameManager OkInstructionPanel");
		Assert.False (Play.Shown ("Instructions"));
		Assert.Equal (1f, Time.timeScale);
		Play.Run ("click GameManager Restart", "wait 16");
		Assert.False (Play.Shown ("Instructions"));

		Play.Level (3);
		Assert.False (Play.Shown ("LionControls") || Play.Shown ("LionCanvas"));
		Play.Run ("wait 7.9");
		Assert.False (Play.Shown ("LionControls"));
		Play.Run ("wait 0.1");
		Assert.True (Play.Shown ("LionControls") && Play.Shown ("LionCanvas"));
	}

	[Fact]
	public void TimeOutFailsTheLevelOnceAndEveryThirdFailureShowsAnInterstitial () {
		GameManager game = Play.Level (2);
		Play.Run ("wait 1");
		Assert.Equal (game.MissionTime.ToString ("F2"), game.TimeText.text);
		game.killedcount = 2;
		Play.Run ("wait 0.02");
		Assert.Equal ("2", game.KilledText.text);
		// With 1.1 s left the level fails within 0.2 s, hiding the level and the player. Closing
		// Failed and waiting a second does not bring it back.
		game.MissionTime = 1.1f;
		Play.Run ("wait 0.2");
		Assert.True (Play.Shown ("Failed"));
		Assert.False (Play.Shown ("Level2") || Play.Shown ("Player"));
		game.CanvasGameplay [2].SetActive (false);
		Play.Run ("wait 1");
		Assert.False (Play.Shown ("Failed"));

		PlayerPrefs.SetInt ("UserLevel", 1);
		PlayerLoop.Load ("Gameplay");
		Play.Run ("wait 0.02");
		game = GameManager.Instance;
		game.MissionTime = 1.1f;
		Play.Run ("wait 0.2");
		// Level 1 first shows its end camera and shows Failed only 1.5 s later.
		Assert.True (Play.Shown ("EndCameraLevel1"));
		Assert.False (Play.Shown ("Failed") || Play.Shown ("LionControls") || Play.Shown ("LionCanvas"));
		Play.Run ("wait 1.5");
		Assert.True (Play.Shown ("Failed"));
		Play.Run ("wait 0.5");

		PlayerLoop.Load ("Gameplay");
		Play.Run ("wait 0.02");
		GameManager.Instance.MissionTime = 1.1f;
		Play.Run ("wait 2.5");
		// The third failure in this test shows one interstitial. Its error line carries the Error:
		// prefix that Debug.LogError adds.
		Assert.Equal (1, Count ("AdsManager: ShowInterstitail"));
		Assert.Equal (1, Count ("Error: Interstitial"));
		Assert.Equal (0, Count ("Exception in lookatplayer"));
	}

	[Fact]
	public void ClearingALevelCompletesItOnceUnlocksTheNextAndPays () {
		GameManager game = Play.Level (2);
		// Level 2's enemies are indexes 3 to 5, and destroying them clears the level.
		foreach (int i in new[] { 3, 4, 5 }) {
			Object.Destroy (game.Enemies [i]);
		}
		Play.Run ("wait 0.04");
		Assert.True (Play.Shown ("Complete"));
		Assert.False (Play.Shown ("Level2") || Play.Shown ("LionControls"));
		// Clearing the level pays once: level 3 unlocks and 60000 coins are added, unchanged after
		// another second, with one achievement and one leaderboard entry.
		Assert.Equal (3, PlayerPrefs.GetInt ("UnlockedLevels"));
		Assert.Equal (60000, PlayerPrefs.GetInt ("GameCoins"));
		Play.Run ("wait 1");
		Assert.False (game.Timer);
		Assert.Equal (60000, PlayerPrefs.GetInt ("GameCoins"));
		Assert.Equal (1, Count ("UnlockAchievement ACHIEVEMENT_ID_LEVEL_2"));
		Assert.Equal (1, Count ("AddScoreToLeaderboard LEADERBOARD_ID_COINS 60000"));
		Assert.Contains ("AdsManager: showUnityAdmob", Play.Printed);

		game = Play.Level (1, ("UnlockedLevels", 5));
		foreach (int i in new[] { 0, 1, 2 }) {
			Object.Destroy (game.Enemies [i]);
		}
		Play.Run ("wait 0.04");
		// After replaying level 1 with 5 levels unlocked, UnlockedLevels stays 5, GameCoins reads
		// 60000 and no level 1 achievement appears.
		Assert.Equal (5, PlayerPrefs.GetInt ("UnlockedLevels"));
		Assert.Equal (60000, PlayerPrefs.GetInt ("GameCoins"));
		Assert.DoesNotContain ("ACHIEVEMENT_ID_LEVEL_1", Play.Printed);
	}

	[Fact]
	public void TheLastLevelEndsTheGameOnce () {
		GameManager game = Play.Level (6);
		foreach (int i in new[] { 24, 25, 26, 27, 28 }) {
			Object.Destroy (game.Enemies [i]);
		}
		Play.Run ("wait 0.04");
		Assert.Equal (1, PlayerPrefs.GetInt ("GameComplete"));
		Assert.Equal (6, PlayerPrefs.GetInt ("UnlockedLevels"));
		Assert.True (Play.Shown ("showbutton") && Play.Shown ("showbutton2"));
		Assert.False (Play.Shown ("Hidebutton"));
		Assert.Equal (1, Count ("ACHIEVEMENT_ID_GAME_COMPLETE"));

		PlayerLoop.Load ("Gameplay");
		Play.Run ("wait 0.02");
		foreach (int i in new[] { 24, 25, 26, 27, 28 }) {
			Object.Destroy (GameManager.Instance.Enemies [i]);
		}
		Play.Run ("wait 0.04");
		// Clearing the last level a second time does not repeat the game-complete achievement, and
		// coins reach 110000.
		Assert.Equal (1, Count ("ACHIEVEMENT_ID_GAME_COMPLETE"));
		Assert.Equal (110000, PlayerPrefs.GetInt ("GameCoins"));
	}

	[Fact]
	public void TheCoinLadderClimbsOneStepAFrame () {
		Play.Level (4);
		// CoinsCount starts at 1. With 190000 coins, five frames bring it to 5 with four COINS_1
		// steps. With 450000, it climbs one step per 0.02 s frame to 11 and stops there.
		Assert.Equal (1, PlayerPrefs.GetInt ("CoinsCount"));
		PlayerPrefs.SetInt ("GameCoins", 190000);
		Play.Run ("wait 0.1");
		Assert.Equal (5, PlayerPrefs.GetInt ("CoinsCount"));
		Assert.Equal (4, Count ("IncrementAchievement ACHIEVEMENT_ID_COINS_1 1"));
		PlayerPrefs.SetInt ("GameCoins", 450000);
		for (int step = 6; step <= 11; step++) {
			Play.Run ("wait 0.02");
			Assert.Equal (step, PlayerPrefs.GetInt ("CoinsCount"));
		}
		Assert.Equal (550000, PlayerPrefs.GetInt ("GameCoins"));
		Assert.Equal (5, Count ("ACHIEVEMENT_ID_COINS_2 1"));
		Play.Run ("wait 0.1");
		Assert.Equal (11, PlayerPrefs.GetInt ("CoinsCount"));
		Assert.Equal (550000, PlayerPrefs.GetInt ("GameCoins"));
	}

	[Fact]
	public void PauseResumeAndTheEndButtons () {
		GameManager game = Play.Level (2, ("RemoveAds", 0));
		Play.Run ("click GameManager GamePause");
		string paused = game.TimeText.text;
		// Pausing shows Pause and FadeImage and hides the lion controls and the gameplay sound.
		Assert.True (Play.Shown ("Pause") && Play.Shown ("FadeImage"));
		Assert.False (Play.Shown ("LionControls") || Play.Shown ("LionCanvas") || Play.Shown ("GameplaySound"));
		Play.Run ("wait 0.5");
		Assert.Contains ("AdsManager: showHeyzap\nAdsManager: showBanner", Play.Printed);
		Play.Run ("wait 2");
		// The timer text does not change while the game is paused, and the fade is gone 2.5 s
		// after pausing.
		Assert.Equal (paused, game.TimeText.text);
		Assert.False (Play.Shown ("FadeImage"));
		Play.Run ("click GameManager ResumeGame", "wait 0.1");
		Assert.True (Play.Shown ("LionControls") && Play.Shown ("LionCanvas") && Play.Shown ("GameplaySound"));
		Assert.False (Play.Shown ("Pause") || Play.Shown ("CarControls"));
		Assert.NotEqual (paused, game.TimeText.text);

		Play.Run ("click GameManager sharebutton", "click GameManager purchase unlock_all");
		Assert.Matches ("SocialNetworks: ShareURL .+ https://example.com/share\n", Play.Printed);
		Assert.Contains ("PurchaseHandler: Purchase unlock_all: not paid", Play.Printed);
		bool wheel = RCC_Settings.instance.useSteeringWheelForSteering;
		Play.Run ("click GameManager SwitchCarControl");
		// SwitchCarControl toggles the steering wheel setting, so a second click restores true.
		Assert.False (RCC_Settings.instance.useSteeringWheelForSteering);
		Play.Run ("click GameManager SwitchCarControl");
		Assert.True (RCC_Settings.instance.useSteeringWheelForSteering);
		Play.Run ("click GameManager ChangeButtonsorJoy");
		Assert.True (Play.Shown ("Joystick"));
		Assert.False (Play.Shown ("Buttons"));

		// ResetNo keeps the progress. ResetYes clears UserLevel and GameCoins and hides
		// showbutton2.
		Play.Run ("click GameManager ResetGame");
		Assert.True (Play.Shown ("ResetDialogue"));
		Play.Run ("click GameManager ResetNo");
		Assert.False (Play.Shown ("ResetDialogue"));
		Assert.Equal (2, PlayerPrefs.GetInt ("UserLevel"));
		game.showbutton2.SetActive (true);
		Play.Run ("click GameManager ResetGame", "click GameManager ResetYes");
		Assert.False (Play.Shown ("ResetDialogue") || Play.Shown ("showbutton2"));
		Assert.False (PlayerPrefs.HasKey ("UserLevel") || PlayerPrefs.HasKey ("GameCoins"));

		Play.Level (2);
		Play.Run ("click GameManager Restart");
		Assert.Equal (2, Count ("Scene Gameplay loaded"));
		Play.Run ("click GameManager HomeButton", "wait 0.02");
		// HomeButton leads to the Menu scene with MainMenu shown, and NextButton leads to the
		// Store panel.
		Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
		Assert.True (Play.Shown ("MainMenu"));
		PlayerLoop.Load ("Gameplay");
		Play.Run ("click GameManager NextButton", "wait 0.02");
		Assert.True (Play.Shown ("Store"));
	}
}
