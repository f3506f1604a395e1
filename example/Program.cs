// The program's start, the host's part: loads the main menu, then turns each typed line into input, clicks and frames.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

static class Program {
	/// <summary>
	/// Printed whenever a command fails to parse or lacks a word it needs.
	/// </summary>
	const string Usage = "usage: click Play|Options|Info|Back|Quit | hover | slide EffectVolume|mouseSensSlider|AimSensSlider|FOVSlider VALUE | toggle on|off"
		+ " | frames N [Vertical=V Horizontal=H MouseX=X MouseY=Y Fire2 Walk Jump] | damage player|enemy1|enemy2 N | heal player | weapon Rifle|Knife|Grenade|none | screen W H";
	/// <summary>
	/// Axes are typed without a space, as MouseX; the frames command inserts the space the engine's
	/// axis names carry.
	/// </summary>
	static readonly string[] sliders = { "EffectVolume", "mouseSensSlider", "AimSensSlider", "FOVSlider" }, axes = { "Vertical", "Horizontal", "MouseX", "MouseY" };
	static readonly string[] buttons = { "Fire2", "Walk", "Jump" }, targets = { "player", "enemy1", "enemy2" };

	static void Main() {
		Register();
		Engine.Load(0);
		Print();
		string line;
		// Reading stops at the end of input or once a Quit click has set the engine's quit flag.
		// An empty line gives an empty word array, so w[0] throws and the usage is printed.
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			try {
				Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
				Print();
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine(Usage);
			}
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same under any system locale.
	/// </summary>
	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	// A component of the loaded scene's object that a command names, if the name is one it takes.
	static T Get<T>(string name, params string[] known) where T : class {
		// A name outside the known list, a missing object or a missing component all throw
		// FormatException, so "damage enemy3 5" prints the usage. The command word player maps to
		// the object named Player.
		return (known.Contains(name) ? Find(name == "player" ? "Player" : name)?.GetComponent<T>() : null) ?? throw new FormatException();
	}

	// Clicks, slides and calls happen inside a frame, as the engine's event system runs them.
	static void Run(string[] w) {
		switch (w[0]) {
		case "click":
			var menu = Get<mainMenuGUIController>("Canvas", "Canvas");
			// The method is picked before anything is called, so an unknown button name throws
			// with no click made.
			Action click = w[1] switch { "Play" => menu.Play, "Options" => menu.Options, "Info" => menu.Info, "Back" => menu.Back, "Quit" => menu.Quit, _ => throw new FormatException() };
			click();
			break;
		case "hover":
			Get<mainMenuGUIController>("Canvas", "Canvas").hoverOverButton();
			break;
		case "slide":
			Get<Slider>(w[1], sliders).value = Number(w[2]);
			break;
		case "toggle":
			// Any word other than on or off throws before the toggle is touched.
			Get<Toggle>("muteAllButton", "muteAllButton").isOn = w[1] == "on" ? true : w[1] == "off" ? false : throw new FormatException();
			break;
		case "frames":
			// "frames 0" runs no frames but still sets and clears the input.
			int n = int.Parse(w[1]);
			try {
				// A word such as Vertical=1 sets an axis; a bare word is a held button and must be
				// Fire2, Walk or Jump.
				foreach (var a in w.Skip(2)) {
					var kv = a.Split('=');
					if (kv.Length == 2 && axes.Contains(kv[0])) {
						Input.axes[kv[0].Replace("Mouse", "Mouse ")] = Number(kv[1]);
					} else {
						Input.held.Add(buttons.Contains(a) ? a : throw new FormatException());
					}
				}
				for (int i = 0; i < n; i++) {
					Engine.Frame();
				}
			} finally {
				// Cleared even when parsing fails, so the next command starts with no axis set and
				// no button held.
				Input.axes.Clear();
				Input.held.Clear();
			}
			// Returns rather than breaks, so this command gets no extra frame from the end of the
			// method.
			return;
		case "damage":
			Get<healthManager>(w[1], targets).takeDamage(Number(w[2]));
			break;
		case "heal":
			Get<healthManager>(w[1], "player").heal();
			break;
		case "weapon":
			// The weapon is found by its object name under the camera; none clears it to null.
			Get<playerShoot>("player", "player").currentWeapon = w[1] == "none" ? null : weapons.Contains(w[1]) ? Find(w[1]) : throw new FormatException();
			break;
		case "screen":
			Screen.width = int.Parse(w[1]);
			Screen.height = int.Parse(w[2]);
			break;
		default:
			throw new FormatException();
		}
		// Each other command ends with one frame, so a level load requested by Play, or a sound
		// destroyed on time, already shows in the next print.
		Engine.Frame();
	}

	static string Join(params object[] items) => string.Join(" ", items);

	/// <summary>
	/// Lists only the names whose objects are active in the hierarchy, so a child under a hidden
	/// parent counts as hidden.
	/// </summary>
	static string Active(params string[] names) => Join(names.Where(n => Find(n).activeInHierarchy).ToArray());

	static void Print() {
		// After Quit, only quit is printed, and the loop in Main then stops.
		if (Engine.quit) {
			Console.WriteLine("quit");
			return;
		}
		// Sounds are the clones of the sound prefabs still alive in the scene, since the prefabs
		// themselves are kept out of the object list.
		Console.WriteLine($"scene {Application.loadedLevel} | time {Time.time:F2} | sounds [{Join(Engine.objects.Select(g => g.GetComponent<AudioSource>()).Where(a => a != null).Select(a => $"{a.gameObject.name}(volume {a.volume})").ToArray())}]");
		// Scene 0 is the menu: its panels, option texts and saved prefs are shown instead of the
		// player's state.
		if (Application.loadedLevel == 0) {
			Console.WriteLine($"active: {Active("mainMenuParent", "optionsMenuParent", "infoParent")} | volume slider interactable {Find("EffectVolume").GetComponent<Slider>().interactable}");
			Console.WriteLine("texts: " + Join(new[] { "soundText", "msenstext", "msensaimtext", "fov-text" }.Select(n => $"\"{Find(n).GetComponent<Text>().text}\"").ToArray()));
			Console.WriteLine("saved: " + Join(new[] { "audioVolume", "mouseSens", "mouseSensAim", "FOV" }.Select(k => $"{k} {PlayerPrefs.GetFloat(k)}").ToArray()));
			return;
		}
		var player = Find("Player").transform;
		var camera = Find("Main Camera").transform;
		var movement = player.GetComponent<playerMovement>();
		Console.WriteLine($"player {player.position} yaw {player.localEulerAngles.y:F1} | camera pitch {camera.localEulerAngles.x:F1} fov {camera.GetComponent<Camera>().fieldOfView:F2} local {camera.localPosition}");
		Console.WriteLine($"health {player.GetComponent<healthManager>().Health} bar {Find("healthBar").GetComponent<Slider>().value} | aiming {movement.isAiming} walking {movement.isWalking} | cursor visible {Cursor.visible} {Cursor.lockState}");
		Console.WriteLine($"active: {Active("playerGUI", "levelgui", "diedGUI")} | died text \"{Find("diedText").GetComponent<Text>().text}\"");
		Console.WriteLine($"enemies {Find("GameMaster").GetComponent<GeneralScript>().enemyCount} |" + string.Concat(targets.Skip(1).Select(n => Find(n).GetComponent<healthManager>()).Select(e => $" {e.gameObject.name} health {e.Health} kinematic {e.GetComponent<Rigidbody>().isKinematic} enabled {e.enabled} |"))
			+ $" layers 9/10 ignored {Physics.GetIgnoreLayerCollision(9, 10)}");
		// Labels are cleared each frame; with none drawn, LastOrDefault gives a default tuple
		// whose image is null, printed as none.
		var label = GUI.labels.LastOrDefault();
		Console.WriteLine($"listener volume {AudioListener.volume} | crosshair " + (label.image == null ? "none" : $"at {label.position.x},{label.position.y} {label.image.width}x{label.image.height}"));
	}
}
