/*
 * Builds each scene's objects in code. Make creates an object with its tag, parent, world position
 * and active state, With adds a component, and the builders connect the scripts' inspector fields
 * to these objects. AddComponent hands a component on an active object to PlayerLoop.Wake at once,
 * before the builder sets that component's fields. On an inactive object this waits until the
 * object is activated.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One builder per scene: the objects, tags, components and inspector values that the scripts read.
/// Art is a blank placeholder. Gameplay.cs holds the Gameplay scene.
/// </summary>
public static partial class Scenes {

	/// <summary>
	/// The parent is set before the position, so the coordinates given stay world coordinates. The
	/// active state is set last.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, float z = 0, string tag = "Untagged") {
		GameObject o = new GameObject (name) { tag = tag };
		o.transform.parent = parent?.transform;
		o.transform.position = new Vector3 (x, y, z);
		o.SetActive (active);
		return o;
	}

	static T With<T> (GameObject o) where T : Component, new() {
		return o.AddComponent<T> ();
	}

	static Text Label (string name, GameObject parent) {
		return With<Text> (Make (name, parent));
	}

	// A sound object that switches itself off after playing and follows the Sound setting, as the
	// click sounds do.
	static GameObject Sound (string name, GameObject parent = null) {
		GameObject o = Make (name, parent, false);
		With<AudioSource> (o);
		With<AutoDisable> (o);
		With<AudioSettings> (o);
		return o;
	}

	/// <summary>
	/// Names count from 1: Blank&lt;Material&gt; ("Lion", 3) gives Lion1, Lion2 and Lion3.
	/// </summary>
	static T[] Blank<T> (string name, int count) where T : Object, new() {
		return Enumerable.Range (1, count).Select (i => new T { name = name + i }).ToArray ();
	}

	public static void Splash () {
		With<SplashManager> (Make ("SplashManager"));
	}

	public static void Menu () {
		GameObject canvas = Make ("Canvas");
		MenuController menu = With<MenuController> (Make ("MenuController"));
		// Every panel starts inactive. The indexes used below depend on this order: 2 is Store, 3
		// is LevelSelection and 5 is Settings.
		string[] panels = { "Welcome", "MainMenu", "Store", "LevelSelection", "InApp", "Settings", "Quit", "DayNight", "Loading", "PurchaseCharacter", "PurchaseLevels" };
		menu.CanvasMenu = panels.Select (p => Make (p, canvas, false)).ToArray ();
		menu.StoreItems = Make ("StoreItems", null, false);
		menu.MenuCam = Make ("MenuCam");
		menu.MenuCar = Make ("MenuCar");
		With<AudioSource> (menu.MenuCar).enabled = false;
		menu.ButtonClick = Sound ("ButtonClick");
		menu.Coins = Label ("Coins", canvas);
		GameObject levels = menu.CanvasMenu [3];
		menu.NextPrevLevels = new[] { Make ("NextLevel", levels), Make ("PrevLevel", levels) };
		menu.Levels = Enumerable.Range (1, 6).Select (i => Make ("Level" + i, levels)).ToArray ();
		menu.LockImage = Make ("LockImage", levels, false);
		menu.SoundMusic = new[] { "Sound0", "Sound1", "Music0", "Music1" }.Select (n => Make (n, menu.CanvasMenu [5])).ToArray ();
		menu.Morelink = "https://example.com/more-games";
		foreach (string name in new[] { "Music", "Sound" }) {
			GameObject o = Make (name);
			With<AudioSource> (o);
			// Only the Music object gets SoundMusic set to true.
			With<AudioSettings> (o).SoundMusic = name == "Music";
		}

		GameObject store = menu.CanvasMenu [2];
		// The Store panel is inactive, so StoreManager is added here without being woken.
		StoreManager shop = With<StoreManager> (store);
		shop.Prices = new[] { 30000, 60000 };
		shop.Next = Make ("Next", store);
		shop.Prev = Make ("Prev", store);
		shop.effect = Make ("Effect", store, false);
		With<AutoDisable> (shop.effect);
		shop.ErrorPurchase = Make ("ErrorPurchase", store, false);
		shop.ErrorCoins = Make ("ErrorCoins", store, false);
		shop.NameLion = Label ("NameLion", store);
		shop.specs = Enumerable.Range (1, 3).Select (i => Make ("Specs" + i, store)).ToArray ();
		// The store shares the menu's click sound object.
		shop.ButtonClick = menu.ButtonClick;
		shop.BUY = Make ("BUY", store);
		shop.BuyPrice = Label ("BuyPrice", shop.BUY);
		SwitchColor lion = With<SwitchColor> (Make ("MenuLion"));
		lion.renderer = With<MeshRenderer> (lion.gameObject);
		lion.renderer.materials = Blank<Material> ("Lion", 3);
		lion.Colornew = Blank<Material> ("Colour", 9);
	}

	public static void Tutorial () {
		GameObject canvas = Make ("Canvas");
		TutorialManager tutorial = With<TutorialManager> (Make ("TutorialManager"));
		// Part1 to Part9 are active children of the canvas.
		tutorial.TutorialParts = Enumerable.Range (1, 9).Select (i => Make ("Part" + i, canvas)).ToArray ();
		tutorial.ClickSound = Sound ("ClickSound");
	}
}
