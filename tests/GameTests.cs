/*
 * Drives the menu and the level through the engine's frame loop and checks what the controllers do
 * to texts, saved prefs, the player's motion, health and GUI. The engine, time and prefs are
 * static and shared, so each test starts from Menu, which re-registers the scenes, wipes the prefs
 * and loads the menu. Frames holds input for a run of frames and then drops it. Velocity turns one
 * frame's displacement into units per second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so that the tests, which share the engine, run one at a time.
public class GameTests {
	static readonly string[] keys = { "audioVolume", "mouseSens", "mouseSensAim", "FOV" };

	static mainMenuGUIController Menu() {
		Scenes.Register();
		// Wiping the prefs before the load lets the menu start from no saved keys, as on a first
		// run.
		PlayerPrefs.DeleteAll();
		Engine.Load(0);
		return Get<mainMenuGUIController>("Canvas");
	}

	static GameObject Play(mainMenuGUIController menu) {
		menu.Play();
		// Play only requests the load; the scene is swapped at the end of this frame, so Find then
		// gets the new level's player.
		Engine.Frame();
		return Scenes.Find("Player");
	}

	static void Frames(int n, params string[] input) {
		foreach (var i in input) {
			var kv = i.Split('=');
			if (kv.Length == 2) {
				// Axis names are given with their space, as "Mouse X", unlike the host's MouseX.
				Input.axes[kv[0]] = float.Parse(kv[1]);
			} else {
				Input.held.Add(i);
			}
		}
		for (int f = 0; f < n; f++) {
			Engine.Frame();
		}
		Input.axes.Clear();
		Input.held.Clear();
	}

	static Vector3 Velocity(GameObject player, params string[] input) {
		// The 99 frames let the smoothed speed settle. One more frame's displacement times 50,
		// that is divided by the 0.02 s frame, gives units per second: 0.16 per frame is 8.
		Frames(99, input);
		var from = player.transform.position;
		Frames(1, input);
		return (player.transform.position - from) * 50;
	}

	static T Get<T>(string name) where T : class => Scenes.Find(name).GetComponent<T>();
	/// <summary>
	/// Uses each object's own flag, not the hierarchy.
	/// </summary>
	static string Active(params string[] names) => string.Join(" ", names.Where(n => Scenes.Find(n).activeSelf));
	static string Panel() => Active("mainMenuParent", "optionsMenuParent", "infoParent");
	/// <summary>
	/// Counts the live clones of a prefab, that is the sounds still playing.
	/// </summary>
	static int Alive(string name) => Engine.objects.Count(g => g.name == name + "(Clone)");

	[Fact]
	public void OpeningShowsAndSavesTheDefaults() {
		Menu();
		Assert.Equal(new[] { "100 %", "2", "1", "70" }, new[] { "soundText", "msenstext", "msensaimtext", "fov-text" }.Select(n => Get<Text>(n).text));
		Assert.Equal(new[] { 1f, 2, 1, 70 }, keys.Select(PlayerPrefs.GetFloat));
		// Reopened, the menu keeps what was saved.
		Get<Slider>("FOVSlider").value = 90;
		Engine.Load(0);
		Assert.Equal(("90", 90f), (Get<Text>("fov-text").text, PlayerPrefs.GetFloat("FOV")));
	}

	[Fact]
	public void BackLeadsFromInfoToOptionsToMainMenu() {
		var menu = Menu();
		menu.Options();
		Assert.Equal("optionsMenuParent", Panel());
		menu.Info();
		Assert.Equal("infoParent", Panel());
		menu.Back();
		Assert.Equal("optionsMenuParent", Panel());
		menu.Back();
		Assert.Equal("mainMenuParent", Panel());
	}

	[Fact]
	public void PlayLoadsTheLevelAndQuitEnds() {
		Assert.NotNull(Play(Menu()));
		Assert.Equal(1, Application.loadedLevel);
		Menu().Quit();
		Assert.True(Engine.quit);
	}

	[Fact]
	public void EffectVolumeShowsPercentAndSaves() {
		Menu();
		Get<Slider>("EffectVolume").value = 0.456f;
		// 0.456 is shown rounded as 46 percent.
		Assert.Equal("46 %", Get<Text>("soundText").text);
		Assert.Equal(0.456f, PlayerPrefs.GetFloat("audioVolume"));
	}

	[Fact]
	public void MutedSavesZeroAndLocksTheSlider() {
		Menu();
		var volume = Get<Slider>("EffectVolume");
		Get<Toggle>("muteAllButton").isOn = true;
		Assert.Equal((0f, false), (PlayerPrefs.GetFloat("audioVolume"), volume.interactable));
		volume.value = 0.5f;
		Assert.Equal(0, PlayerPrefs.GetFloat("audioVolume"));
		Get<Toggle>("muteAllButton").isOn = false;
		Assert.True(volume.interactable);
	}

	[Theory]
	[InlineData("mouseSensSlider", "msenstext", "mouseSens")]
	[InlineData("AimSensSlider", "msensaimtext", "mouseSensAim")]
	[InlineData("FOVSlider", "fov-text", "FOV")]
	public void OptionSliderShowsAndSaves(string slider, string text, string key) {
		Menu();
		Get<Slider>(slider).value = 3;
		Assert.Equal(("3", 3f), (Get<Text>(text).text, PlayerPrefs.GetFloat(key)));
	}

	[Fact]
	public void HoverSoundIsRemovedWhenItsClipEnds() {
		Menu().hoverOverButton();
		Frames(14);
		// At 0.02 s a frame, 14 frames are 0.28 s, short of the 0.3 s hover clip, and 2 more pass
		// it.
		Assert.Equal(1, Alive("hoverSound"));
		Frames(2);
		Assert.Equal(0, Alive("hoverSound"));
	}

	[Fact]
	public void SavedOptionsReachThePlayer() {
		var menu = Menu();
		Get<Slider>("FOVSlider").value = 90;
		Get<Slider>("mouseSensSlider").value = 3;
		Get<Slider>("AimSensSlider").value = 4;
		Get<Slider>("EffectVolume").value = 0.5f;
		var movement = Play(menu).GetComponent<playerMovement>();
		Assert.Equal((90f, 3f, 4f, 0.5f), (Camera.main.fieldOfView, movement.mouseSensitivity, movement.mouseAimSensitivity, AudioListener.volume));
	}

	[Fact]
	public void MouseTurnsTheBodyAndTiltsTheCameraUpTo90() {
		var player = Play(Menu());
		Frames(1, "Mouse X=10", "Mouse Y=5");
		// With the default sensitivity of 2, Mouse X of 10 turns the body 20 degrees, and Mouse Y
		// of 5 tilts the camera up 10, read back as 350. A pull of -100 stops at 90.
		Assert.Equal(20, player.transform.localEulerAngles.y, 3);
		Assert.Equal(350, Camera.main.transform.localEulerAngles.x, 3);
		Frames(1, "Mouse Y=-100");
		Assert.Equal(90, Camera.main.transform.localEulerAngles.x, 3);
	}

	[Fact]
	public void MovingFollowsTheFacingWithQuieterStepsWhenWalking() {
		var player = Play(Menu());
		Assert.Equal(8, Velocity(player, "Vertical=1").z, 2);
		Frames(1, "Mouse X=45");
		// Mouse X of 45 at sensitivity 2 turns the player 90 degrees, so forward is +x and walking
		// gives 4 along x.
		Assert.Equal(4, Velocity(player, "Vertical=1", "Walk").x, 2);
		Assert.Equal(0.3f, Engine.objects.Last(g => g.name == "stepSound(Clone)").GetComponent<AudioSource>().volume);
	}

	[Theory]
	[InlineData("Rifle", 4, "Vertical=-1")]
	[InlineData("Rifle", 6.796, "Vertical=1", "Horizontal=1")]
	[InlineData("Knife", 9.2, "Vertical=1")]
	public void SpeedFollowsDirectionAndWeapon(string weapon, float speed, params string[] input) {
		var player = Play(Menu());
		player.GetComponent<playerShoot>().currentWeapon = Scenes.Find(weapon);
		Assert.Equal(speed, Vector3.Distance(Velocity(player, input), new Vector3()), 2);
	}

	[Fact]
	public void JumpRisesKeepsForwardSpeedAndLandsOnce() {
		var player = Play(Menu());
		Frames(100, "Vertical=1");
		Frames(1, "Vertical=1", "Jump");
		// One frame after the jump the player is 0.44 up.
		Assert.Equal(0.44f, player.transform.position.y, 3);
		Assert.Equal(8, Velocity(player).z, 2);
		while (player.transform.position.y > 0) {
			Frames(1);
		}
		// Five frames after touching the floor, exactly one landing sound is playing.
		Frames(5);
		Assert.Equal(1, Alive("landSound"));
	}

	[Fact]
	public void AimingZoomsSlowsUsesAimSensitivityAndBlocksJump() {
		var player = Play(Menu());
		Assert.Equal(2.4f, Velocity(player, "Vertical=1", "Fire2").z, 2);
		Assert.Equal(50, Camera.main.fieldOfView, 1);
		Frames(1, "Fire2", "Jump", "Mouse X=10");
		// The aim sensitivity of 1 turns Mouse X of 10 into 10 degrees, and the jump is refused,
		// so y stays 0.
		Assert.Equal((10f, 0f), (player.transform.localEulerAngles.y, player.transform.position.y));
		Frames(100);
		Assert.Equal(70, Camera.main.fieldOfView, 1);
	}

	[Theory]
	[InlineData("Knife")]
	[InlineData("Grenade")]
	public void NoZoomWithKnifeOrGrenade(string weapon) {
		Play(Menu()).GetComponent<playerShoot>().currentWeapon = Scenes.Find(weapon);
		Frames(50, "Fire2");
		Assert.Equal(70, Camera.main.fieldOfView);
	}

	[Fact]
	public void HeadBobFollowsTheDistanceMoved() {
		var player = Play(Menu());
		Frames(30, "Vertical=1");
		float counter = player.GetComponent<playerMovement>().getHeadbobCounter();
		Assert.Equal(player.transform.position.z, counter, 1);
		Assert.Equal(new Vector3(Mathf.Sin(counter) * 0.2f, -Mathf.Cos(counter * 2) * 0.2f + 1.75f, 0), Camera.main.transform.localPosition);
	}

	[Fact]
	public void CrosshairIsDrawnAtTheCentreLessTwo() {
		Play(Menu());
		Screen.width = 1024;
		Screen.height = 768;
		Frames(1);
		var label = Assert.Single(GUI.labels);
		// The crosshair sits at half the screen less two: 1024 / 2 - 2 = 510 and 768 / 2 - 2 =
		// 382.
		Assert.Equal((510f, 382f, 4), (label.position.x, label.position.y, label.image.width));
	}

	[Fact]
	public void HitShowsOnTheBarAndHealAddsTen() {
		var health = Play(Menu()).GetComponent<healthManager>();
		health.takeDamage(30);
		Frames(1);
		// 100 less 30 leaves 70 on the bar, and one hit sound is playing.
		Assert.Equal((70f, 1), (Get<Slider>("healthBar").value, Alive("gethitSound")));
		health.heal();
		Assert.Equal(80, health.Health);
	}

	[Fact]
	public void DeathShowsTheTimeIgnoresInputAndReloads() {
		var player = Play(Menu());
		var health = player.GetComponent<healthManager>();
		// 150 frames at 0.02 s are the 3 s the death message shows; the extra 5 damage leaves
		// health at 0, not below.
		Frames(150);
		health.takeDamage(100);
		health.takeDamage(5);
		Assert.Equal(0, health.Health);
		Frames(1);
		Assert.Equal("<b>YOU DIED. \nYOU LIVED: 3 Seconds</b>", Get<Text>("diedText").text);
		Assert.Equal(("diedGUI", true, CursorLockMode.None), (Active("playerGUI", "levelgui", "diedGUI"), Cursor.visible, Cursor.lockState));
		var at = player.transform.position;
		Frames(50, "Vertical=1");
		Assert.Equal(at, player.transform.position);
		// By now 110 frames have passed since the death, and the level has been rebuilt with a new
		// Player and a hidden died panel.
		Frames(60);
		Assert.NotSame(player, Scenes.Find("Player"));
		Assert.False(Scenes.Find("diedGUI").activeSelf);
	}

	[Fact]
	public void EnemyDeathReleasesTheBodyAndCountsOnce() {
		Play(Menu());
		Get<healthManager>("enemy1").takeDamage(100);
		Frames(3);
		var body = Get<Rigidbody>("enemy1");
		// Three frames after its death the enemy's body is released, its health manager is off and
		// the count has dropped by one only.
		Assert.Equal((false, RigidbodyConstraints.None, false), (body.isKinematic, body.constraints, Get<healthManager>("enemy1").enabled));
		Assert.True(Physics.GetIgnoreLayerCollision(9, 10) && Physics.GetIgnoreLayerCollision(10, 10));
		Assert.Equal(1, Get<GeneralScript>("GameMaster").enemyCount);
	}
}
