/*
 * Checks level props and small behaviour scripts: a traffic car following waypoints, spinning and
 * blinking decorations, objects that turn toward a target, respawned smoke and fading explosion
 * lights. Facing returns the cosine of the angle between an object's forward axis and the
 * direction to a point, so a value above 0.99 means it faces almost straight at it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PropsTests {
	static Transform T (string name) { return Play.Find (name).transform; }

	static Vector3 Forward (string name) { return T (name).rotation * Vector3.forward; }

	static float Facing (string name, Vector3 at) {
		Vector3 d = at - T (name).position, f = Forward (name);
		return (f.x * d.x + f.y * d.y + f.z * d.z) / d.magnitude;
	}

	[Fact]
	public void TrafficFollowsItsWaypointsAndLoops () {
		Play.Level (2).Levels [1].SetActive (false);
		Traffic traffic = Play.Find ("TrafficCar").GetComponent<Traffic> ();
		Assert.Equal (new[] { "Waypoint0", "Waypoint1", "Waypoint2", "Waypoint3" }, traffic.waypoints.Select (w => w.name));
		List<int> seen = new List<int> { 0 };
		// 1500 steps of 0.02 s make 30 s. Whenever current changes, the car must be within 3 units
		// of the waypoint it just reached.
		for (int i = 0; i < 1500; i++) {
			Play.Run ("wait 0.02");
			if (traffic.current != seen.Last ()) {
				Assert.True (Vector3.Distance (traffic.transform.position, traffic.waypoints [seen.Last ()].position) <= 3f);
				seen.Add (traffic.current);
			}
		}
		Assert.Equal (new[] { 0, 1, 2, 3, 0, 1 }, seen.Take (6));
		// Without looping, the car stops at the last waypoint, index 3.
		traffic.LoopPath = false;
		Play.Run ("wait 25");
		Assert.Equal (3, traffic.current);
		Assert.True (Vector3.Distance (traffic.transform.position, traffic.waypoints [3].position) <= 3f);
	}

	[Fact]
	public void TheSmallScriptsDoWhatTheirCodeSays () {
		GameManager game = Play.Level (3);
		// The click sound stays shown for 0.5 s after a button press, including the one from
		// ResumeGame.
		Play.Run ("click GameManager GamePause");
		Assert.True (Play.Shown ("ClickSound"));
		Play.Run ("wait 0.5");
		Assert.False (Play.Shown ("ClickSound"));
		Play.Run ("click GameManager ResumeGame", "wait 0.48");
		Assert.True (Play.Shown ("ClickSound"));
		Play.Run ("wait 0.02");
		Assert.False (Play.Shown ("ClickSound"));

		Play.Level (2);
		Play.Run ("wait 0.98");
		Assert.Equal (180f, T ("Kunai").eulerAngles.y, 1);
		Assert.Equal (25f, T ("FerrisWheel").eulerAngles.x, 1);
		Assert.Equal (335f, T ("Swing").eulerAngles.x, 1);
		Assert.Equal (110f, T ("Tire").eulerAngles.z, 1);
		MeshRenderer blink = Play.Find ("BlinkingLight").GetComponent<MeshRenderer> ();
		// Sampling every 0.1 s must alternate, so the light toggles every 0.1 s.
		bool[] blinks = Enumerable.Range (0, 4).Select (i => { Play.Run ("wait 0.1"); return blink.enabled; }).ToArray ();
		Assert.Equal (new[] { blinks [0], !blinks [0], blinks [0], !blinks [0] }, blinks);

		// The spinning wheel's up axis must have turned away from the car's.
		Vector3 wheelUp = T ("WheelFront").rotation * Vector3.up, carUp = T ("TrafficCar").rotation * Vector3.up;
		Assert.True (wheelUp.x * carUp.x + wheelUp.y * carUp.y + wheelUp.z * carUp.z < 0.99f);
		// Walker moves 1.5 units per second along z while facing its goal, and Sign faces the
		// lion.
		float z = T ("Walker").position.z;
		Play.Run ("wait 1");
		Assert.Equal (z + 1.5f, T ("Walker").position.z, 2);
		Assert.True (Facing ("Walker", T ("WalkerGoal").position) > 0.99f);
		Assert.True (Facing ("Sign", T ("Player").position) > 0.99f);

		// Only one smoke clone exists at a time: within 2 s the first is destroyed and replaced.
		GameObject[] clones = Play.FindAll ("Smoke(Clone)");
		Assert.Single (clones);
		Play.Run ("wait 2");
		Assert.Single (Play.FindAll ("Smoke(Clone)"));
		Assert.False (clones [0]);

		Play.Find ("EnemyCar5Body").transform.position = new Vector3 (0, 0, 5);
		Play.Run ("click Player ShootTrigger");
		Play.Find ("EnemyCar5Body").GetComponent<EnemyCar> ().HealthCar = 0f;
		Play.Run ("wait 0.02");
		Light blast = Play.Find ("EnemyCar5ExplosionLight").GetComponent<Light> ();
		// The explosion light starts at 5 and fades at 25 × 0.18 = 4.5 per second, so after one
		// step it reads 5 − 4.5 × Step.
		Assert.Equal (5f - 25 * 0.18f * PlayerLoop.Step, blast.intensity, 3);
		Play.Run ("click GameManager DoSwitchToCar", "wait 2");
		// Sign keeps its direction until the switch completes at 9 s and then turns toward the
		// car, by which time the explosion light is gone.
		Vector3 facing = Forward ("Sign");
		T ("PlayerCar").position = new Vector3 (-20, 0, 40);
		Play.Run ("wait 6.9");
		Assert.Equal (facing, Forward ("Sign"));
		Play.Run ("wait 0.2");
		Assert.True (Facing ("Sign", T ("PlayerCar").position) > 0.99f);
		Assert.False (blast);

		Play.Level (3);
		Play.Find ("Enemy8").GetComponent<EnemyController> ().Health = 0f;
		Play.Run ("wait 0.04");
		Light flash = Play.Find ("Enemy8DeathLight").GetComponent<Light> ();
		// The death light fades from 7 at 49 × 0.36 = 17.64 per second. The fade stops while the
		// game is paused, so the light still exists after 0.1 s at time scale 0.
		Assert.Equal (7f - 49 * 0.36f * PlayerLoop.Step, flash.intensity, 3);
		Time.timeScale = 0f;
		Play.Run ("wait 0.1");
		Assert.True (flash);
		Time.timeScale = 1f;
		Play.Run ("wait 1");
		Assert.False (flash);
	}
}
