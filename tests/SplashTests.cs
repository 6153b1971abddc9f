/*
 * Checks that the splash switches to the Menu scene at the five-second mark and no sooner.
 */
using UnityEngine.SceneManagement;
using Xunit;

public class SplashTests {
	[Fact]
	public void SplashLoadsTheMenuAfterFiveSeconds () {
		Play.Begin ("Splash");
		Play.Run ("wait 4.9");
		Assert.Equal ("Splash", SceneManager.GetActiveScene ().name);
		Play.Run ("wait 0.2");
		Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
		Assert.Contains ("Scene Menu loaded at 5.00 s", Play.Printed);
	}
}
