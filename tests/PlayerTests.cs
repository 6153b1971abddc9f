/*
 * Checks the lion and car forms in gameplay scenes opened with Play.Level, which returns that
 * level's GameManager. Tests set transforms, health fill amounts or enemy fields directly, then
 * advance simulated time with waits that bracket a timed event, such as 1.9 s then 0.1 s around a
 * 2 s delay, to pin down exactly when it happens. A form switch plays a 2 s animation and returns
 * controls 7 s later, so later steps wait 9 s after DoSwitchToCar before using the car.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class PlayerTests {
	/// <summary>
	/// Shorthand for the transform of the object Play.Find returns for the name.
	/// </summary>
	static Transform T (string name) { return Play.Find (name).transform; }

	static float Health (string image) { return Play.Find (image).GetComponent<Image> ().fillAmount; }

	[Fact]
	public void TheLionTurnsIntoTheCarAndBackWithBonuses () {
		GameManager game = Play.Level (2);
		Transform lion = T ("Player"), car = T ("PlayerCar");
		// The lion's position and 30° yaw are set so the car can be checked to take over both when
		// the switch completes.
		lion.position = new Vector3 (3, 0, 7);
		lion.Rotate (0, 30, 0);
		// The switch starts from a paused game and must restore time scale 1.
		Time.timeScale = 0f;
		Play.Run ("click GameManager DoSwitchToCar");
		Assert.Equal (1f, Time.timeScale);
		Assert.True (game.CarMode && Play.Shown ("StartAnim"));
		Assert.False (Play.Shown ("LionCanvas"));
		// The swap happens at exactly 2 s, not at 1.9 s, and the car controls and canvas follow 7
		// s later, 9 s in all.
		Play.Run ("wait 1.9");
		Assert.False (Play.Shown ("SwitchToCarObjects"));
		Play.Run ("wait 0.1");
		Assert.True (Play.Shown ("SwitchToCarObjects"));
		Assert.False (Play.Shown ("StartAnim") || Play.Shown ("Player") || Play.Shown ("LionControls"));
		Assert.Equal (lion.position, car.position);
		Assert.Equal (30f, car.eulerAngles.y, 2);
		Play.Run ("wait 6.9");
		Assert.False (Play.Shown ("CarControls"));
		Play.Run ("wait 0.1");
		Assert.True (Play.Shown ("PlayerCar") && Play.Shown ("CarControls") && Play.Shown ("CarCanvas"));
		Assert.False (Play.Shown ("SwitchToCarObjects"));
		// The first switch leaves 15000 coins and prints the first-switch achievement.
		Assert.Equal (15000, PlayerPrefs.GetInt ("GameCoins"));
		Assert.Contains ("UnlockAchievement ACHIEVEMENT_ID_FIRST_SWITCH", Play.Printed);

		// Switching back mirrors this: after 2 s the lion stands where the car was moved, and the
		// lion controls return at 9 s.
		car.position = new Vector3 (20, 0, 20);
		Play.Run ("click GameManager SwitchToLion");
		Assert.False (game.CarMode || Play.Shown ("CarCanvas"));
		Assert.True (Play.Shown ("StartAnimCar"));
		Play.Run ("wait 2");
		Assert.Equal (car.position, lion.position);
		Assert.True (Play.Shown ("SwitchBacktoLion"));
		Assert.False (Play.Shown ("PlayerCar"));
		Play.Run ("wait 7");
		Assert.True (Play.Shown ("Player") && Play.Shown ("LionControls") && Play.Shown ("LionCanvas"));
		Assert.False (Play.Shown ("SwitchBacktoLion"));

		// With SwitchBonus at 14 the next switch is the fifteenth, so coins jump by 50000 (15000
		// to 65000) and the fifteen-switch achievement is printed.
		PlayerPrefs.SetInt ("SwitchBonus", 14);
		Play.Run ("click GameManager DoSwitchToCar", "wait 9");
		Assert.Equal (65000, PlayerPrefs.GetInt ("GameCoins"));
		Assert.Contains ("ACHIEVEMENT_ID_SWITCH_15", Play.Printed);
	}

	[Fact]
	public void TheLionWalksRunsBoostsTurnsAndActs () {
		Play.Level (2);
		Transform lion = T ("Player");
		GameObject camera = Play.Find ("MainCamera");
		Animator anim = lion.GetComponent<Animator> ();
		// Holding Vertical at 1 for 1 s moves the lion 3 units along z, sets Walk and uses the
		// follow camera instead of the orbit camera.
		Play.Run ("axis Vertical 1", "wait 1");
		Assert.Equal (3f, lion.position.z, 1);
		Assert.True (anim.GetBool ("Walk") && camera.GetComponent<SmoothFollow> ().enabled);
		Assert.False (camera.GetComponent<RCCCameraOrbit> ().enabled);
		// RunTrigger swaps the button sprite to Run. Running covers 17.1 units in 1.9 s, which is
		// 9 per second, and the boost button appears only after 2 s.
		Play.Run ("click Player RunTrigger");
		Assert.Equal ("Run", Play.Find ("RunButton").GetComponent<Image> ().sprite.name);
		float z = lion.position.z;
		Play.Run ("wait 1.9");
		Assert.Equal (z + 17.1f, lion.position.z, 1);
		Assert.False (Play.Shown ("BoostButton"));
		Play.Run ("wait 0.1");
		Assert.True (Play.Shown ("BoostButton"));
		// The boost leaves 15000 coins, enables its visuals and sound, and moves the lion 18 units
		// per second. The sound stops within 1.5 s.
		Play.Run ("click Player EnableBoost");
		Assert.Equal (15000, PlayerPrefs.GetInt ("GameCoins"));
		Assert.True (Play.Shown ("BoostPlayerE") && Play.Shown ("BoostSound"));
		Assert.False (Play.Shown ("BoostPlayerD"));
		z = lion.position.z;
		Play.Run ("wait 1");
		Assert.Equal (z + 18f, lion.position.z, 1);
		Assert.True (Play.Shown ("BlurEffect"));
		Play.Run ("wait 0.5");
		Assert.False (Play.Shown ("BoostSound"));
		// BoostReward 14 makes this the fifteenth boost: coins go from 15000 to 65000 and its
		// achievement is printed.
		PlayerPrefs.SetInt ("BoostReward", 14);
		Play.Run ("click Player EnableBoost");
		Assert.Equal (65000, PlayerPrefs.GetInt ("GameCoins"));
		Assert.Contains ("ACHIEVEMENT_ID_BOOST_15", Play.Printed);

		// Horizontal -1 turns the lion 80° per second, so 0.1 s gives -8°, read back as 352°
		// because eulerAngles wraps into 0–360.
		Play.Run ("axis Vertical 0", "axis Horizontal -1", "wait 0.1");
		Assert.Equal (360f - 8f, lion.eulerAngles.y, 1);
		// With no input the orbit camera takes over from the follow camera and Walk clears.
		Play.Run ("axis Horizontal 0", "wait 0.02");
		Assert.True (camera.GetComponent<RCCCameraOrbit> ().enabled);
		Assert.False (camera.GetComponent<SmoothFollow> ().enabled || anim.GetBool ("Walk"));
		Play.Run ("wait 2");
		Assert.False (Play.Shown ("BlurEffect"));
		// Each action flag is set by its button and cleared again within 0.5 s.
		foreach (string act in new[] { "Jump", "Attack", "Hit" }) {
			Play.Run ("click Player Do" + act);
			Assert.True (anim.GetBool (act));
			Play.Run ("wait 0.5");
			Assert.False (anim.GetBool (act));
		}
		// ShootTrigger toggles the lion's gun on and off.
		Play.Run ("click Player ShootTrigger");
		Assert.True (Play.Shown ("LionGun"));
		Play.Run ("click Player ShootTrigger");
		Assert.False (Play.Shown ("LionGun"));
	}

	[Fact]
	public void LowHealthPausesOnceAndDeathFailsTheLevel () {
		Play.Level (3);
		GameObject warning = Play.Find ("HealthWarning");
		// A fill of 0.3 counts as low health: the game pauses and shows the warning with its
		// animation and sound.
		Play.Find ("PlayerHealth").GetComponent<Image> ().fillAmount = 0.3f;
		Play.Run ("wait 0.02");
		Assert.Equal (0f, Time.timeScale);
		Assert.True (Play.Shown ("FocusImage") && warning.GetComponent<Animator> ().enabled && warning.GetComponent<AudioSource> ().enabled);
		// While health stays low, resuming by hand must not pause again, so the warning pauses
		// only once.
		Time.timeScale = 1f;
		Play.Run ("wait 0.1");
		Assert.Equal (1f, Time.timeScale);
		// Raising health to 0.5 clears the warning.
		Play.Find ("PlayerHealth").GetComponent<Image> ().fillAmount = 0.5f;
		Play.Run ("wait 0.02");
		Assert.False (Play.Shown ("FocusImage") || warning.GetComponent<Animator> ().enabled);

		GameObject lion = Play.Find ("Player");
		// adcount is a private static counter on GameManager. It is reset by reflection so its
		// rise to 1 after the death can be checked.
		FieldInfo adcount = typeof (GameManager).GetField ("adcount", BindingFlags.NonPublic | BindingFlags.Static);
		adcount.SetValue (null, 0);
		Play.Find ("PlayerHealth").GetComponent<Image> ().fillAmount = 0f;
		Play.Run ("wait 0.04");
		Assert.True (Play.Shown ("DeathEffect") && lion.GetComponent<Animator> ().GetBool ("Dead") && lion.GetComponent<AudioSource> ().enabled);
		// Failed appears exactly 3 s after death, and the lion object is destroyed 1 s later.
		Play.Run ("wait 2.9");
		Assert.False (Play.Shown ("Failed"));
		Play.Run ("wait 0.1");
		Assert.True (Play.Shown ("Failed"));
		Play.Run ("wait 1");
		Assert.False (lion);
		Assert.Equal (1, adcount.GetValue (null));

		// In car form an empty car health shows Failed within one step. Once CanvasGameplay[2] is
		// deactivated, Failed stays hidden for the next 0.5 s.
		GameManager game = Play.Level (3);
		Play.Run ("click GameManager DoSwitchToCar", "wait 9");
		Play.Find ("CarHealth").GetComponent<Image> ().fillAmount = 0f;
		Play.Run ("wait 0.02");
		Assert.True (Play.Shown ("Failed"));
		game.CanvasGameplay [2].SetActive (false);
		Play.Run ("wait 0.5");
		Assert.False (Play.Shown ("Failed"));
	}

	[Fact]
	public void TheGunWearsDownWhatIsInRangeAimsAndResets () {
		GameManager game = Play.Level (4);
		// Of these enemies only 13 stays active, placed 20 units ahead so it is in range.
		foreach (int i in new[] { 12, 14, 15, 17 }) {
			game.Enemies [i].SetActive (false);
		}
		GameObject enemy = game.Enemies [13];
		enemy.transform.position = new Vector3 (0, 0, 20);
		Play.Run ("click Player ShootTrigger", "wait 0.1");
		EnemyController foe = enemy.GetComponent<EnemyController> ();
		// After 0.1 s of fire the enemy's health reads 0.97.
		Assert.Equal (0.97f, foe.Health, 3);
		Assert.True (foe.Detected && Play.Shown ("LionGunShooter"));
		// The gun aims at the enemy's third child and points along +z, and the first target marker
		// sits at the laser's screen position.
		Assert.Same (enemy.transform.GetChild (2), lookatcustom.Instance.Target);
		Vector3 aim = T ("LionGunShooter").rotation * Vector3.forward;
		Assert.True (aim.z > 0.99f);
		Vector3 screen = Camera.main.WorldToScreenPoint (T ("LionLaser").position);
		Assert.Equal (screen, T ("TargetImage0").position);

		// At 40 units the enemy is out of range, so the gun hides and snaps back to its reset
		// point without a kill.
		enemy.transform.position = new Vector3 (0, 0, 40);
		Play.Run ("wait 0.04");
		Assert.False (Play.Shown ("LionGunShooter"));
		Assert.Equal (T ("LionGunResetPoint").position, T ("LionGunShooter").position);
		Assert.Equal (0, game.killedcount);
		// Back in range, a health of 0.004 runs out within 0.06 s, which marks the enemy dead and
		// counts one kill.
		foe.Health = 0.004f;
		enemy.transform.position = new Vector3 (0, 0, 20);
		Play.Run ("wait 0.06");
		Assert.True (foe.isdead);
		Assert.Equal (1, game.killedcount);

		// Enemy cars take the same fire. At zero health they explode and disable their driving and
		// navigation components, and they are destroyed within 1.86 s, raising kills to 2.
		game.Enemies [15].SetActive (true);
		GameObject car = Play.Find ("EnemyCar15Body");
		car.transform.position = new Vector3 (0, 0, 15);
		Play.Run ("wait 0.1");
		Assert.True (car.GetComponent<EnemyCar> ().HealthCar < 1f);
		car.GetComponent<EnemyCar> ().HealthCar = 0.004f;
		Play.Run ("wait 0.06");
		Assert.True (Play.Shown ("EnemyCar15Explosion") && car.GetComponent<AudioSource> ().enabled);
		Assert.False (car.GetComponent<EnemyCar> ().enabled || car.GetComponent<UnityEngine.AI.NavMeshAgent> ().enabled);
		Play.Run ("wait 1.8");
		Assert.False (game.Enemies [15]);
		Assert.Equal (2, game.killedcount);
	}

	[Fact]
	public void EachFormsGunAimsAgainAfterTheOtherHasShot () {
		GameManager game = Play.Level (1);
		game.Enemies [1].SetActive (false);
		game.Enemies [2].SetActive (false);
		Transform enemy = game.Enemies [0].transform, aim = enemy.GetChild (2);
		lookatcustom lion = Play.Find ("LionGunShooter").GetComponent<lookatcustom> (), car = Play.Find ("CarGunShooter").GetComponent<lookatcustom> ();
		// Each gun must reacquire the same aim point after a form switch, so the enemy moves out
		// of range between shots and lion.Target is cleared first.
		enemy.position = new Vector3 (0, 0, 20);
		Play.Run ("click Player ShootTrigger", "wait 0.1");
		Assert.Same (aim, lion.Target);
		enemy.position = new Vector3 (0, 0, 80);
		lion.Target = null;
		// 9.02 s covers the full 9 s switch plus one step before the car's shoot button is used.
		Play.Run ("wait 0.1", "click GameManager DoSwitchToCar", "wait 9.02", "click PlayerCar ShootTrigger");
		enemy.position = new Vector3 (0, 0, 20);
		Play.Run ("wait 0.1");
		Assert.Same (aim, car.Target);
		enemy.position = new Vector3 (0, 0, 80);
		Play.Run ("wait 0.1", "click GameManager SwitchToLion", "wait 9.02");
		enemy.position = new Vector3 (0, 0, 20);
		Play.Run ("wait 0.1");
		Assert.Same (aim, lion.Target);
	}

	[Fact]
	public void TheOrbitCameraTurnsAroundTheLionWithinItsLimits () {
		Play.Level (2);
		Transform camera = T ("MainCamera"), lion = T ("Player");
		// Mouse X circles the camera around the lion at a fixed 10 units, and 0.5 s at full input
		// puts its yaw between 40° and 50°.
		Play.Run ("axis Mouse X 1", "wait 0.5");
		Assert.Equal (10f, Vector3.Distance (camera.position, lion.position), 3);
		Assert.InRange (camera.eulerAngles.y, 40f, 50f);
		// Pitch is clamped: holding Mouse Y at -1 stops at 80°, and holding it at 1 stops at 340°,
		// which is -20°.
		Play.Run ("axis Mouse X 0", "axis Mouse Y -1", "wait 3");
		Assert.Equal (80f, camera.eulerAngles.x, 2);
		Play.Run ("axis Mouse Y 1", "wait 5");
		Assert.Equal (340f, camera.eulerAngles.x, 2);
		Assert.Equal (10f, Vector3.Distance (camera.position, lion.position), 3);
		// At Mouse X 0.2 one 0.02 s step turns 0.4°, which is 100° per second per unit of input.
		Play.Run ("axis Mouse Y 0", "axis Mouse X 0.2", "wait 0.1");
		float turned = camera.eulerAngles.y;
		Play.Run ("wait 0.02");
		Assert.Equal (0.4f, camera.eulerAngles.y - turned, 2);
	}
}
