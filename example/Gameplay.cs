/*
 * Builds the whole gameplay scene in code and wires it into one GameManager. Gameplay makes the
 * canvas, HUD and panels, then the car and the lion, which share two health images and one array
 * of on-screen markers through Gun, and then the camera. Levels fills GameManager.Enemies at fixed
 * indices through Enemy, Tiger and EnemyCar, and each of those hangs a Beam on the enemy. Props
 * adds traffic and scenery that stand apart from the levels. GunRange and BeamRange set the
 * trigger radii, which decide when a player's gun and an enemy's beam first touch.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public static partial class Scenes {

	// The player's guns reach 25 units; an enemy stops to shoot at 22 and its beam reaches 23.
	const float GunRange = 25f, BeamRange = 23f;

	/// <summary>
	/// The lion and the car, the HUD and panels that GameManager drives, the six levels with their
	/// enemies as CheckLevelComplete names them, traffic and the props with the small scripts.
	/// </summary>
	public static void Gameplay () {
		GameObject canvas = Make ("Canvas");
		GameManager game = With<GameManager> (Make ("GameManager"));
		GameObject lionControls = Make ("LionControls", canvas), lionCanvas = Make ("LionCanvas", canvas);
		GameObject carControls = Make ("CarControls", canvas);
		game.CarCanvas = Make ("CarCanvas", canvas);
		game.LionCanvas = new[] { lionCanvas };
		game.TouchControls = new[] { Make ("Buttons", lionControls), Make ("Joystick", lionControls) };
		GameObject hud = Make ("HUD", canvas);
		game.TimeText = Label ("TimeText", hud);
		game.TotalEnemies = Label ("TotalEnemies", hud);
		game.KilledText = Label ("KilledText", hud);
		// The panels start inactive, in this index order: 0 Done, 1 Pause, 2 Failed, 3 Complete, 4
		// Instructions. The lines below rely on it: the second set of time and kill labels goes on
		// index 1, and the hide and show buttons go on index 3.
		game.CanvasGameplay = new[] { "Done", "Pause", "Failed", "Complete", "Instructions" }.Select (n => Make (n, canvas, false)).ToArray ();
		game.TimeText2 = Label ("TimeText2", game.CanvasGameplay [1]);
		game.TotalEnemies2 = Label ("TotalEnemies2", game.CanvasGameplay [1]);
		game.KilledText2 = Label ("KilledText2", game.CanvasGameplay [1]);
		game.Hidebutton = Make ("Hidebutton", game.CanvasGameplay [3]);
		game.showbutton = Make ("showbutton", game.CanvasGameplay [3], false);
		game.showbutton2 = Make ("showbutton2", game.CanvasGameplay [3], false);
		game.ResetDialogue = Make ("ResetDialogue", canvas, false);
		game.FadeImage = Make ("FadeImage", canvas, false);
		game.FocusImg = Make ("FocusImage", canvas, false);
		// Index 0 is the night material and index 1 the day one.
		game.DayNight = new[] { new Material { name = "Night" }, new Material { name = "Day" } };
		game.DLight = Make ("DirectionalLight", null, true, 0, 20, 0);
		With<Light> (game.DLight);
		game.GameplaySound = Make ("GameplaySound");
		With<AudioSource> (game.GameplaySound);
		With<AudioSettings> (game.GameplaySound).SoundMusic = true;
		game.ClickSound = Sound ("ClickSound");
		game.SwitchSound = Make ("SwitchSound", null, false);
		With<AudioSource> (game.SwitchSound);
		game.EndCameraLevel1 = Make ("EndCameraLevel1", null, false);
		game.StartAnim = Make ("StartAnim", null, false);
		game.StartAnimCar = Make ("StartAnimCar", null, false);
		game.SwitchToCarObjects = Make ("SwitchToCarObjects", null, false);
		game.SwitchBacktoLion = Make ("SwitchBacktoLion", null, false);
		game.Fence = Make ("Fence");
		game.shareurl = "https://example.com/share";

		// The lion's and the car's controllers are both given this image and the car image below,
		// so both forms read and write the same two health bars.
		Image playerHealth = With<Image> (Make ("PlayerHealth", lionCanvas));
		Image carHealth = With<Image> (Make ("CarHealth", game.CarCanvas));
		// The order matters to Gun: a one-laser gun fills marker slot 0, which is on the lion
		// canvas, and a two-laser gun fills slots 1 and 2, which are on the car canvas.
		Image[] markers = { With<Image> (Make ("TargetImage0", lionCanvas)), With<Image> (Make ("TargetImage1", game.CarCanvas)), With<Image> (Make ("TargetImage2", game.CarCanvas)) };

		// The car is made and woken before the lion, so that TransformerController.Instance is the
		// lion's.
		GameObject car = Make ("PlayerCar", null, true, 4, 0, 0, "PlayerCar");
		With<Collider> (car).radius = 1.5f;
		TransformerController carForm = With<TransformerController> (car);
		carForm.PlayerHealth = playerHealth;
		carForm.CarHealth = carHealth;
		carForm.Gun = Gun ("CarGun", car, markers, "CarLaserLeft", "CarLaserRight");
		Make ("LookATCar", car, true, 4, 1, 5, "LookATCar");

		GameObject lion = Make ("Player", null, true, 0, 0, 0, "Player");
		With<Animator> (lion);
		With<Rigidbody> (lion);
		With<AudioSource> (lion).enabled = false;
		With<Collider> (lion).radius = 1f;
		TransformerController player = With<TransformerController> (lion);
		player.PlayerHealth = playerHealth;
		player.CarHealth = carHealth;
		player.WalkImage = new Sprite { name = "Walk" };
		player.RunImage = new Sprite { name = "Run" };
		player.DeathEffect = Make ("DeathEffect", lion, false);
		player.HealthWarning = Make ("HealthWarning", lionCanvas);
		With<Animator> (player.HealthWarning).enabled = false;
		With<AudioSource> (player.HealthWarning).enabled = false;
		player.BoostButton = Make ("BoostButton", lionCanvas, false);
		player.BoostSound = Make ("BoostSound", lion, false);
		player.BoostPlayerE = Make ("BoostPlayerE", lion, false);
		player.BoostPlayerD = Make ("BoostPlayerD", lion);
		player.RunButton = Make ("RunButton", lionCanvas);
		// The run button starts with the walk sprite.
		With<Image> (player.RunButton).sprite = player.WalkImage;
		player.BlurEffect = Make ("BlurEffect", lionCanvas, false);
		With<Animator> (player.BlurEffect);
		With<Image> (player.BlurEffect);
		// The same focus object is shared with GameManager, not a second copy.
		player.FocusImage = game.FocusImg;
		player.Gun = Gun ("LionGun", lion, markers, "LionLaser");
		Make ("LookATPlayer", lion, true, 0, 1, 5, "LookATPlayer");

		GameObject camera = Make ("MainCamera", null, true, 0, 5, -10, "MainCamera");
		With<Camera> (camera);
		RCCCameraOrbit orbit = With<RCCCameraOrbit> (camera);
		orbit.target = lion.transform;
		SmoothFollow follow = With<SmoothFollow> (camera);
		follow.target = lion.transform;
		// The orbit and the follow script both target the lion, but follow starts disabled, so its
		// LateUpdate placement, 10 behind and 5 above, is not run until something enables it.
		follow.enabled = false;
		player.CameraMovement = camera;

		// The entries come in pairs of a form and its controls: lion, lion controls, car, car
		// controls.
		game.Controls = new[] { lion, lionControls, car, carControls };
		game.CurrentPlayer = lion.transform;
		game.OtherPlayer = car.transform;
		// Enemies in levels 3 to 6, and the tigers, take the lion's transform as their target.
		Levels (game, lion.transform);
		Props ();
	}

	// A gun of the player: a trigger with PlayerGunManager, its shooter turned by lookatcustom toward
	// the target, the laser points its markers follow on screen, and the point it returns to.
	static GameObject Gun (string name, GameObject owner, Image[] markers, params string[] lasers) {
		// The gun and its shooter sit at the owner's position raised 1.5 units.
		Vector3 at = owner.transform.position + new Vector3 (0, 1.5f, 0);
		GameObject gun = Make (name, owner, false, at.x, at.y, at.z, "PlayerGun");
		Collider range = With<Collider> (gun);
		// Overlap is measured as the distance between centres against the sum of radii, so a foot
		// enemy with radius 1 comes into range at 26 units.
		range.radius = GunRange;
		range.isTrigger = true;
		PlayerGunManager manager = With<PlayerGunManager> (gun);
		manager.GunShooter = Make (name + "Shooter", gun, false, at.x, at.y, at.z);
		With<lookatcustom> (manager.GunShooter);
		manager.TargetImage = markers;
		// Offset in x is i - n/2 + 0.5. One laser gives 0. Two lasers give -0.5 and +0.5. Every
		// laser point sits 10 units ahead in z.
		Transform[] points = lasers.Select ((n, i) => Make (n, manager.GunShooter, true, at.x + i - lasers.Length / 2f + 0.5f, at.y, at.z + 10).transform).ToArray ();
		// The three slots match the markers: the lion's single laser goes in slot 0, and the car's
		// pair goes in slots 1 and 2, with the unused slots left null.
		manager.LazerPTransform = points.Length == 1 ? new[] { points [0], null, null } : new[] { null, points [0], points [1] };
		manager.ResetPoint = Make (name + "ResetPoint", gun, true, at.x, at.y, at.z).transform;
		return gun;
	}

	static void Levels (GameManager game, Transform player) {
		// Level1 to Level6 land at indices 0 to 5 of both this array and the level array below.
		game.Levels = Enumerable.Range (1, 6).Select (i => Make ("Level" + i)).ToArray ();
		// The length is 29 so that the last entry, 25 + 3 = 28, fits; indices 16 and 18 stay null.
		game.Enemies = new GameObject[29];
		GameObject[] level = game.Levels;
		foreach (GameObject l in level) {
			Make ("GunDeactivation", l, true, 0, 0, 0, "GunDeactivation");
			Make ("GunDeactivation2", l, true, 0, 0, 0, "GunDeactivation2");
		}

		// Level 1: three enemies that GameManager sends to the target objects.
		game.TargetObjects = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// x = 10i - 10 gives targets at -10, 0 and 10, all at z 30.
			game.TargetObjects [i] = Make ("TargetObject" + i, level [0], true, 10 * i - 10, 0, 30, "EnemyTargets");
			With<Collider> (game.TargetObjects [i]).radius = 1f;
			// These enemies get a null target transform, unlike those of the later levels.
			game.Enemies [i] = Enemy ("Enemy" + i, level [0], 10 * i - 10, 70, null).gameObject;
		}
		// Level 2: two tigers and an enemy car.
		game.Enemies [3] = Tiger ("Tiger1", level [1], -10, 40, player, 4);
		// Tiger returns the final form's object, so this finds the final EnemyController. Its
		// first after-death object, of the four made for this tiger, starts active.
		game.Enemies [3].GetComponent<EnemyController> ().AfterDeathObjects [0].SetActive (true);
		game.Enemies [4] = Tiger ("Tiger2", level [1], 10, 60, player, 5);
		game.Enemies [5] = EnemyCar ("EnemyCar5", level [1], 0, 90);
		// Level 3: two tigers and four enemies.
		game.Enemies [6] = Tiger ("Tiger1", level [2], -15, 40, player, 1);
		game.Enemies [7] = Tiger ("Tiger2", level [2], 15, 50, player, 4);
		for (int i = 8; i < 12; i++) {
			// For i = 8 to 11 this places enemies at x = -15, -5, 5, 15 and z = 60, 70, 80, 90.
			game.Enemies [i] = Enemy ("Enemy" + i, level [2], 10 * i - 95, 10 * i - 20, player).gameObject;
		}
		// Level 4: a tiger, three enemies and an enemy car; 16 and 18 are not part of it.
		game.Enemies [12] = Tiger ("Tiger4", level [3], 0, 40, player, 3);
		game.Enemies [13] = Enemy ("Enemy13", level [3], -15, 60, player).gameObject;
		game.Enemies [14] = Enemy ("Enemy14", level [3], 15, 70, player).gameObject;
		game.Enemies [14].GetComponent<EnemyController> ().FollowPlayer = true;
		game.Enemies [15] = EnemyCar ("EnemyCar15", level [3], 0, 100);
		game.Enemies [17] = Enemy ("Enemy17", level [3], 0, 80, player).gameObject;
		// Levels 5 and 6: a tiger, two enemies and two enemy cars each.
		game.Enemies [19] = Tiger ("Tiger5", level [4], 0, 40, player, 4);
		game.Enemies [24] = Tiger ("Tiger7", level [5], 0, 40, player, 2);
		foreach (int first in new[] { 20, 25 }) {
			// first / 5 maps 20 to index 4, which is Level5, and 25 to index 5, which is Level6.
			GameObject l = level [first / 5];
			game.Enemies [first] = Enemy ("Enemy" + first, l, -15, 60, player).gameObject;
			game.Enemies [first + 1] = Enemy ("Enemy" + (first + 1), l, 15, 70, player).gameObject;
			game.Enemies [first + 2] = EnemyCar ("EnemyCar" + (first + 2), l, -10, 100);
			game.Enemies [first + 3] = EnemyCar ("EnemyCar" + (first + 3), l, 10, 160);
		}
	}

	// A foot enemy: EnemyController with its health bar, death effect (with a fading light) and sound,
	// an aim point as third child, and a beam.
	static EnemyController Enemy (string name, GameObject parent, float x, float z, Transform target, bool active = true) {
		GameObject o = Make (name, parent, active, x, 0, z, "Enemy");
		With<Animator> (o);
		With<Rigidbody> (o);
		With<NavMeshAgent> (o);
		With<Collider> (o).radius = 1f;
		EnemyController enemy = With<EnemyController> (o);
		// Each foot enemy starts at a health of 1.
		enemy.Health = 1f;
		enemy.TargetObject = target;
		enemy.HealthBar = With<Image> (Make (name + "HealthBar", o, true, x, 3, z));
		// The death effect is inactive, but its light child is active itself, so the light shows
		// as soon as the effect is turned on.
		enemy.DeathEffect = Make (name + "DeathEffect", o, false, x, 0, z);
		GameObject flash = Make (name + "DeathLight", enemy.DeathEffect, true, x, 1, z);
		With<Light> (flash);
		With<lightScript> (flash);
		// This must stay after the health bar and death effect calls to remain the third child.
		Make (name + "AimPoint", o, true, x, 1, z);
		enemy.DeathSound = Make (name + "DeathSound", o, false, x, 0, z);
		With<AudioSource> (enemy.DeathSound);
		Beam (name + "Beam", o);
		return enemy;
	}

	// An enemy's beam: a trigger that shows, sounds and wears down the lion's or the car's health.
	static void Beam (string name, GameObject owner) {
		Vector3 at = owner.transform.position;
		GameObject beam = Make (name, owner, true, at.x, 1, at.z, "EnemyLazer");
		Collider reach = With<Collider> (beam);
		// With an enemy radius of 1, the lion, radius 1, is reached at 24 units and the car,
		// radius 1.5, at 24.5.
		reach.radius = BeamRange;
		reach.isTrigger = true;
		// Renderer, animator and sound start off; only the beam's trigger is live from the start.
		With<MeshRenderer> (beam).enabled = false;
		With<Animator> (beam).enabled = false;
		With<AudioSource> (beam).enabled = false;
		With<EnemyGunManager> (beam);
		With<Projectile> (beam);
	}

	// A switchable tiger: the parent named as EnemyController's tables name it, with a disabled
	// EnemyConversion; children: the switchable form, the transition form and the final form, which
	// is the Enemies entry.
	static GameObject Tiger (string name, GameObject level, float x, float z, Transform player, int afterDeath) {
		// The tiger's parent carries no tag and no EnemyController; only its children are enemies.
		GameObject tiger = Make (name, level, true, x, 0, z);
		With<EnemyConversion> (tiger).enabled = false;
		// Of the three forms, only the switchable one starts active. The transition form and the
		// final form, created inactive, wait.
		Enemy (name + "Switchable", tiger, x, z, player).SwitchAble = true;
		Make (name + "Transition", tiger, false, x, 0, z);
		EnemyController final = Enemy (name + "Final", tiger, x, z, player, false);
		final.AfterDeathActions = true;
		// The after-death objects go under the level, not the tiger, and start inactive. For
		// example, Tiger1 in level 2 gets Tiger1AfterDeath0 to Tiger1AfterDeath3. Tiger names
		// repeat across levels 2 and 3 and differ only by parent.
		final.AfterDeathObjects = Enumerable.Range (0, afterDeath).Select (i => Make (name + "AfterDeath" + i, level, false)).ToArray ();
		return final.gameObject;
	}

	// An enemy car under the parent that is its Enemies entry, with its death effects and a beam.
	static GameObject EnemyCar (string name, GameObject level, float x, float z) {
		GameObject parent = Make (name, level, true, x, 0, z);
		GameObject o = Make (name + "Body", parent, true, x, 0, z, "EnemyCar");
		// The speed of 5 is above the agent's default of 3.5.
		With<NavMeshAgent> (o).speed = 5f;
		With<AudioSource> (o).enabled = false;
		With<Collider> (o).radius = 1.5f;
		EnemyCar enemy = With<EnemyCar> (o);
		enemy.HealthCar = 1f;
		enemy.HealthBar = With<Image> (Make (name + "HealthBar", o, true, x, 3, z));
		enemy.DeathEffects = Make (name + "DeathEffects", o, true, x, 0, z);
		// The explosion starts inactive under the active DeathEffects holder, and its light child
		// is active itself.
		GameObject blast = Make (name + "ExplosionLight", Make (name + "Explosion", enemy.DeathEffects, false, x, 0, z), true, x, 1, z);
		With<Light> (blast);
		With<lightScriptLong> (blast);
		Beam (name + "Beam", o);
		// The untagged parent, not the tagged body, becomes the Enemies entry.
		return parent;
	}

	// Traffic on its waypoints, a walker, a sign that faces the player and the turning, blinking and
	// looping props.
	static void Props () {
		GameObject path = Make ("TrafficPath");
		foreach (Vector3 p in new[] { new Vector3 (60, 0, 0), new Vector3 (60, 0, 40), new Vector3 (100, 0, 40), new Vector3 (100, 0, 0) }) {
			// The name takes childCount before the new child is added, giving Waypoint0 to
			// Waypoint3 on the corners of a 40 by 40 square.
			Make ("Waypoint" + path.transform.childCount, path, true, p.x, p.y, p.z);
		}
		// The car starts 10 units short of the first waypoint, at (60, 0, 0).
		GameObject traffic = Make ("TrafficCar", null, true, 60, 0, -10);
		With<Rigidbody> (traffic);
		Traffic driver = With<Traffic> (traffic);
		driver.Path = path;
		// Traffic drives the agent added here, which moves at 8 units a second.
		driver.Vehicle = With<NavMeshAgent> (traffic);
		driver.Vehicle.speed = 8f;
		GameObject wheels = Make ("Wheels", traffic, true, 60, 0, -10);
		With<WheelsCustomRotate> (Make ("WheelFront", wheels, true, 60, 0, -8.5f));
		// The wheels sit 1.5 units ahead of and behind the car's centre.
		With<WheelsCustomRotate> (Make ("WheelBack", wheels, true, 60, 0, -11.5f));

		GameObject walker = Make ("Walker", null, true, -40, 0, 0);
		With<NavMeshAgent> (walker).speed = 1.5f;
		// The walker's goal lies 30 units ahead of it along z, and it moves at 1.5 units a second.
		With<PersoneAi> (walker).SetDes = Make ("WalkerGoal", null, true, -40, 0, 30).transform;
		With<lookatplayer> (Make ("Sign", null, true, 10, 2, 10));
		KunaiRotation kunai = With<KunaiRotation> (Make ("Kunai", null, true, -5, 1, 5));
		kunai.ySpeed = 180f;
		With<rotateFurwheel> (Make ("FerrisWheel", null, true, -30, 10, 60));
		With<rotateswing> (Make ("Swing", null, true, -20, 3, 60));
		With<rotatetire> (Make ("Tire", null, true, 20, 0, -5));
		GameObject blink = Make ("BlinkingLight", null, true, 0, 8, 20);
		With<MeshRenderer> (blink);
		With<enabledisable> (blink);
		loopScript fire = With<loopScript> (Make ("Fire", null, true, 30, 0, 30));
		// Smoke lives under an inactive Prefabs holder, so the effect is kept without showing in
		// the scene.
		fire.chosenEffect = Make ("Smoke", Make ("Prefabs", null, false));
	}
}
