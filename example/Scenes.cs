// The host's part: builds the two scenes as their scene files would. Art and sound are blank placeholders.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Program imports these members with a static using, so Find, Register and weapons are called
/// there unqualified.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Each name is both an object name and a tag under the camera; the host's weapon command
	/// accepts only these.
	/// </summary>
	public static readonly string[] weapons = { "Rifle", "Knife", "Grenade" };

	public static void Register() {
		// Clearing first lets Register run again, as each test does, without adding the scenes
		// twice; index 0 is the menu and index 1 is the level.
		Engine.scenes.Clear();
		Engine.scenes.Add(("MainMenu", Menu));
		Engine.scenes.Add(("Level_002", Level));
	}

	/// <summary>
	/// Looks only in the loaded scene's list, so prefabs are never found; it gives null when no
	/// object has the name.
	/// </summary>
	public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name);

	static GameObject Make(string name, Transform parent = null, string tag = "Untagged") {
		// The constructor adds the object to the engine's list, so everything made here joins the
		// scene being built.
		var g = new GameObject(name) { tag = tag };
		g.transform.parent = parent;
		return g;
	}

	// A prefab: an asset, not an object of the scene, holding a silent clip of the given length.
	static GameObject Sound(string name, float length) {
		var g = Make(name);
		// Taking the prefab back out of the list keeps it from getting calls or being found; its
		// clones join the scene as they are made.
		Engine.objects.Remove(g);
		g.AddComponent<AudioSource>().clip = new AudioClip { length = length };
		return g;
	}

	/// <summary>
	/// Builds a group under the background holding a text and a slider, and returns the slider so
	/// the caller can hook its listener.
	/// </summary>
	static Slider Option(Transform background, string group, string slider, string text) {
		var g = Make(group, background).transform;
		Make(text, g).AddComponent<Text>();
		return Make(slider, g).AddComponent<Slider>();
	}

	static void Menu() {
		var c = Make("Canvas").AddComponent<mainMenuGUIController>();
		c.mainMenuParent = Make("mainMenuParent");
		c.optionsMenuParent = Make("optionsMenuParent");
		// The options and info panels start hidden, so only the main menu shows.
		c.optionsMenuParent.SetActive(false);
		c.infoParent = Make("infoParent");
		c.infoParent.SetActive(false);
		c.hover_sound_effect = Sound("hoverSound", 0.3f);
		// Panel and Background sit under the options panel, so every slider and the mute toggle
		// stay inactive in the hierarchy while the options are hidden.
		var background = Make("Background", Make("Panel", c.optionsMenuParent.transform).transform).transform;
		// Each listener drops the new value and calls the controller's method with no argument.
		Option(background, "SoundOptions", "EffectVolume", "soundText").onValueChanged += v => c.volumeLevel();
		// The mute toggle goes under SoundOptions, found here by its child name under the
		// background.
		Make("muteAllButton", background.FindChild("SoundOptions")).AddComponent<Toggle>().onValueChanged += on => c.muteAll();
		Option(background, "MouseSensImage", "mouseSensSlider", "msenstext").onValueChanged += v => c.mouseSensitivity();
		Option(background, "AimSensitibility", "AimSensSlider", "msensaimtext").onValueChanged += v => c.mouseSensitivityAiming();
		Option(background, "Fovimage", "FOVSlider", "fov-text").onValueChanged += v => c.Fov();
	}

	static void Level() {
		// GameMaster is made first, and calls go in creation order, so its Awake copies the saved
		// options before any of the player's components wake.
		var gs = Make("GameMaster", null, "GameMaster").AddComponent<GeneralScript>();
		gs.diedGUI = Make("diedGUI");
		Make("diedText", gs.diedGUI.transform).AddComponent<Text>();
		// The died text is made before its panel is hidden, so it exists while inactive.
		gs.diedGUI.SetActive(false);
		gs.playerGUI = Make("playerGUI");
		gs.levelgui = Make("levelgui");
		// Matches the two enemies built at the end of this method.
		gs.enemyCount = 2;

		var player = Make("Player", null, "Player");
		player.AddComponent<CharacterController>();
		var health = player.AddComponent<healthManager>();
		health.healthBar = Make("healthBar", gs.playerGUI.transform);
		health.healthBar.AddComponent<Slider>().value = 100;
		health.gethit = Sound("gethitSound", 0.5f);
		// The MainCamera tag is what lets Camera.main find this camera.
		var camera = Make("Main Camera", player.transform, "MainCamera");
		camera.AddComponent<Camera>();
		foreach (var weapon in weapons) {
			Make(weapon, camera.transform, weapon);
		}
		// The player starts with the Rifle.
		player.AddComponent<playerShoot>().currentWeapon = Find("Rifle");
		var movement = player.AddComponent<playerMovement>();
		movement.stepSound = Sound("stepSound", 1);
		movement.stepAfterJumpSound = Sound("landSound", 0.4f);
		player.AddComponent<Crosshair>().crosshair = new Texture2D(4, 4);

		for (int i = 1; i <= 2; i++) {
			var enemy = Make("enemy" + i, null, "Enemy");
			// The enemies stand at (5, 0, 10) and (10, 0, 10).
			enemy.transform.position = new Vector3(5 * i, 0, 10);
			var body = enemy.AddComponent<Rigidbody>();
			// Enemies start kinematic with their rotation frozen; the tests show that death
			// releases both.
			body.isKinematic = true;
			body.constraints = RigidbodyConstraints.FreezeRotation;
			enemy.AddComponent<healthManager>();
		}
	}
}
