/*
 * Drives the tutorial through the Play helper: scripted clicks go from the menu into the Tutorial
 * scene, restart it, walk all nine parts to Gameplay, and check saved progress and that no
 * exceptions were raised.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TutorialTests {
	/// <summary>
	/// Exactly one of Part1 to Part9 must be shown; with none or several, Single throws and the
	/// test fails.
	/// </summary>
	static int Part { get { return Enumerable.Range (1, 9).Single (i => Play.Shown ("Part" + i)); } }

	[Fact]
	public void NinePartsThenGameplayAndRestart () {
		Play.Begin ("Menu", ("GameCoins", 10000), ("UnlockedLevels", 1));
		Play.Run ("click MenuController GotoLevelSelection", "click MenuController SelectLevel 1", "click MenuController ExitPurchaseLevels", "click MenuController DayPressed", "wait 5");
		Assert.Equal ("Tutorial", SceneManager.GetActiveScene ().name);
		Play.Run ("wait 0.02");
		Assert.Equal (1, Part);
		Play.Run ("click TutorialManager ContinuePress", "click TutorialManager ContinuePress");
		Assert.Equal (3, Part);
		Assert.True (Play.Shown ("ClickSound"));
		Play.Run ("click TutorialManager RestartTutorial", "wait 0.02");
		Assert.Contains ("Scene Tutorial loaded", Play.Printed);
		Assert.Equal (1, Part);
		for (int i = 2; i <= 9; i++) {
			Play.Run ("click TutorialManager ContinuePress");
			Assert.Equal (i, Part);
		}
		// The key stays unset until the continue after part 9, which stores 1 and switches scene.
		Assert.False (PlayerPrefs.HasKey ("Tutorial"));
		Play.Run ("click TutorialManager ContinuePress");
		Assert.Equal (1, PlayerPrefs.GetInt ("Tutorial"));
		Assert.Equal ("Gameplay", SceneManager.GetActiveScene ().name);
		Assert.Empty (PlayerLoop.Exceptions);
	}
}
