/*
 * Tests the enemies by driving a level through host commands with Play.Run, after Alone has
 * switched off the level's other enemy groups so that one enemy can be timed by itself. The checks
 * cover chase speed, the switch of target between lion and car, death and the tiger's conversion,
 * the 22-unit shooting boundary, a hit enemy's pause, and the beams that wear down health.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class EnemyTests {
	// A level with only one of its enemies, tiger or car left.
	static GameManager Alone (int level, int keep) {
		// Climbs from the kept enemy to the direct child of the level object that holds it. It
		// then deactivates every other direct child that holds an EnemyController, EnemyConversion
		// or EnemyCar. The kept enemy must lie under the level object.
		GameManager game = Play.Level (level);
		Transform parent = game.Levels [level - 1].transform, own = game.Enemies [keep].transform;
		while (own.parent != parent) {
			own = own.parent;
		}
		for (int i = 0; i < parent.childCount; i++) {
			GameObject o = parent.GetChild (i).gameObject;
			if (o.transform != own && (o.GetComponentInChildren<EnemyController> () != null || o.GetComponent<EnemyConversion> () != null || o.GetComponentInChildren<EnemyCar> () != null)) {
				o.SetActive (false);
			}
		}
		return game;
	}

	static void Place (string name, float z) { Play.Find (name).transform.position = new Vector3 (0, 0, z); }

	[Fact]
	public void EnemiesChaseStopAndShootDieOnceAndTigersConvert () {
		GameManager game = Alone (4, 13);
		EnemyController enemy = game.Enemies [13].GetComponent<EnemyController> ();
		Animator anim = enemy.anim;
		Vector3 start = enemy.transform.position;
		Play.Run ("wait 1");
		// One second of chasing covers 3.5 units, compared to one decimal.
		Assert.Equal (3.5f, Vector3.Distance (start, enemy.transform.position), 1);
		Assert.True (anim.GetBool ("Walk") && anim.GetBool ("Run") && enemy.GetComponent<NavMeshAgent> ().enabled);
		Assert.False (enemy.TargetShoot);

		enemy.Detected = true;
		Play.Run ("click GameManager DoSwitchToCar", "wait 9.02");
		Assert.Same (Play.Find ("PlayerCar").transform, enemy.TargetObject);
		Play.Run ("click GameManager SwitchToLion", "wait 9.02");
		Assert.Same (Play.Find ("Player").transform, enemy.TargetObject);

		// Death counts once: killedcount is 1 at once and still 1 after 4.9 s more, and the enemy
		// object is gone 5 s after death.
		enemy.Health = 0f;
		Play.Run ("wait 0.02");
		Assert.True (enemy.isdead && anim.GetBool ("Dead") && Play.Shown ("Enemy13DeathEffect") && Play.Shown ("Enemy13DeathSound"));
		Assert.Equal ("Dead", enemy.tag);
		Assert.False (game.Levels [3].transform.GetChild (0).gameObject.activeSelf || game.Levels [3].transform.GetChild (1).gameObject.activeSelf);
		Assert.False (Play.Find ("Enemy13Beam"));
		Assert.Equal (1, game.killedcount);
		Play.Run ("wait 4.9");
		Assert.True (game.Enemies [13]);
		Assert.Equal (1, game.killedcount);
		Play.Run ("wait 0.1");
		Assert.False (game.Enemies [13]);

		game = Alone (4, 12);
		EnemyController tiger = Play.Find ("Tiger4Switchable").GetComponent<EnemyController> ();
		// Health of 0.19 does not kill the switchable tiger. It is swapped for Tiger4Transition at
		// the same position, and Tiger4Final shows 5 s later.
		tiger.Health = 0.19f;
		Play.Run ("wait 0.04");
		Assert.False (tiger.isdead || Play.Shown ("Tiger4Switchable"));
		Assert.True (Play.Shown ("Tiger4Transition"));
		Assert.Equal (tiger.transform.position, Play.Find ("Tiger4Transition").transform.position);
		Play.Run ("wait 4.9");
		Assert.False (Play.Shown ("Tiger4Final"));
		Play.Run ("wait 0.1");
		Assert.True (Play.Shown ("Tiger4Final"));
		Assert.False (Play.Shown ("Tiger4Transition"));
		// Killing the converted tiger shows three after-death objects and refills the lion's
		// health from 0.5 to 1.
		Play.Find ("PlayerHealth").GetComponent<Image> ().fillAmount = 0.5f;
		game.Enemies [12].GetComponent<EnemyController> ().Health = 0f;
		Play.Run ("wait 0.02");
		Assert.True (Play.Shown ("Tiger4AfterDeath0") && Play.Shown ("Tiger4AfterDeath1") && Play.Shown ("Tiger4AfterDeath2"));
		Assert.Equal (1f, Play.Find ("PlayerHealth").GetComponent<Image> ().fillAmount);
	}

	[Fact]
	public void TwentyTwoUnitsIsTheShootingBoundaryAndAHitEnemyStands () {
		GameManager game = Alone (3, 8);
		EnemyController enemy = game.Enemies [8].GetComponent<EnemyController> ();
		// At 22 units the enemy stops and shoots; at 22.1 it chases again with its agent on.
		Place ("Enemy8", 22f);
		Play.Run ("wait 0.02");
		Assert.True (enemy.TargetShoot);
		Assert.False (enemy.GetComponent<NavMeshAgent> ().enabled || enemy.anim.GetBool ("Walk"));
		Place ("Enemy8", 22.1f);
		Play.Run ("wait 0.02");
		Assert.False (enemy.TargetShoot);
		Assert.True (enemy.GetComponent<NavMeshAgent> ().enabled);
		Place ("Enemy8", 40f);
		// A hit at 40 units leaves the enemy walking in place with its agent off. The agent comes
		// back on somewhere between 0.02 and 0.54 s after the hit.
		enemy.DoHit ();
		Play.Run ("wait 0.02");
		Assert.False (enemy.GetComponent<NavMeshAgent> ().enabled || enemy.anim.GetBool ("Run"));
		Assert.True (enemy.anim.GetBool ("Walk"));
		Play.Run ("wait 0.52");
		Assert.True (enemy.GetComponent<NavMeshAgent> ().enabled);
	}

	[Fact]
	public void TheLevelTwoTigerInCarModeShowsFiveAfterDeathObjectsAndRefillsTheCar () {
		GameManager game = Alone (2, 4);
		Play.Run ("click GameManager DoSwitchToCar", "wait 9");
		Play.Find ("CarHealth").GetComponent<Image> ().fillAmount = 0.4f;
		EnemyController tiger = game.Enemies [4].GetComponent<EnemyController> ();
		tiger.gameObject.SetActive (true);
		Play.Run ("wait 0.02");
		tiger.Detected = true;
		tiger.Health = 0f;
		Play.Run ("wait 0.02");
		Assert.False (Play.Shown ("Tiger2AfterDeath0"));
		// In car mode the tiger shows after-death objects 1 to 4 but not 0, and it refills car
		// health from 0.4 to 1.
		Assert.True (Enumerable.Range (1, 4).All (i => Play.Shown ("Tiger2AfterDeath" + i)));
		Assert.Equal (1f, Play.Find ("CarHealth").GetComponent<Image> ().fillAmount);
	}

	[Fact]
	public void EnemyCarsChaseAndBeamsWearDownTheLionOrTheCar () {
		GameManager game = Alone (4, 15);
		Transform car = Play.Find ("EnemyCar15Body").transform;
		Image lion = Play.Find ("PlayerHealth").GetComponent<Image> ();
		Play.Run ("wait 1");
		Assert.Equal (95f, car.position.z, 1);
		Place ("EnemyCar15Body", 10f);
		Play.Run ("wait 0.1");
		// 0.1 s is five frames of 0.02 s, so the expected loss of 5 × 0.0005 means 0.0005 a frame,
		// compared to four decimals.
		Assert.Equal (1f - 5 * 0.0005f, lion.fillAmount, 4);
		Assert.True (Play.Find ("EnemyCar15Beam").GetComponent<MeshRenderer> ().enabled);
		Play.Run ("wait 3");
		// After 3 s more the car sits at the origin, facing along +z.
		Assert.Equal (Vector3.zero, car.position);
		Assert.True ((car.rotation * Vector3.forward).z > 0.9f);
		Place ("EnemyCar15Body", 30f);
		car.GetComponent<NavMeshAgent> ().speed = 0.01f;
		Play.Run ("wait 0.04");
		Assert.False (Play.Find ("EnemyCar15Beam").GetComponent<MeshRenderer> ().enabled);

		game = Alone (3, 9);
		EnemyController enemy = game.Enemies [9].GetComponent<EnemyController> ();
		Place ("Enemy9", 23f);
		Play.Run ("wait 0.1");
		Assert.False (enemy.TargetShoot || Play.Find ("Enemy9Beam").GetComponent<MeshRenderer> ().enabled);
		Assert.Equal (1f, Play.Find ("PlayerHealth").GetComponent<Image> ().fillAmount);
		Place ("Enemy9", 15f);
		Play.Run ("wait 0.1");
		Assert.True (enemy.TargetShoot && Play.Find ("Enemy9Beam").GetComponent<MeshRenderer> ().enabled);
		Assert.True (Play.Find ("PlayerHealth").GetComponent<Image> ().fillAmount < 1f);
		Play.Run ("click GameManager DoSwitchToCar", "wait 9");
		Place ("PlayerCar", 0f);
		Image carHealth = Play.Find ("CarHealth").GetComponent<Image> ();
		Play.Run ("wait 0.2");
		// 0.2 s is ten frames, so the car loses 10 × 0.0005 = 0.005.
		Assert.Equal (1f - 10 * 0.0005f, carHealth.fillAmount, 4);
	}
}
