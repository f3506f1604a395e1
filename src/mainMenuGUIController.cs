/*
 * Drives the main menu, its options panel and its info panel, and saves the option sliders to
 * PlayerPrefs. Awake fills the sliders from saved values, then writes defaults if no FOV has been
 * saved yet. Play, Options, Back, Quit, Info and the slider and toggle handlers are public for the
 * UI to call. Each handler reads its control through a fixed child path under the options panel.
 * It updates a label and saves the value under the key the movement settings use.
 */
using UnityEngine;
using UnityEngine.UI;

public class mainMenuGUIController : MonoBehaviour {
	public GameObject mainMenuParent;
	public GameObject optionsMenuParent;
	public GameObject infoParent;
	public GameObject hover_sound_effect;

	/// <summary>
	/// True while the mute toggle is on; it makes volumeLevel save 0 instead of the slider value.
	/// </summary>
	[HideInInspector]public bool muted = false;
	[HideInInspector]public bool firstTime = true;

	private void Awake(){
		// Saved values are read first; the defaults below are set only while nothing is saved yet.
		firstTime = !PlayerPrefs.HasKey ("FOV");
		optionsMenuParent.transform.FindChild("Panel/Background/SoundOptions/EffectVolume").GetComponent<Slider>().value = PlayerPrefs.GetFloat("audioVolume");
		optionsMenuParent.transform.FindChild("Panel/Background/MouseSensImage/mouseSensSlider").GetComponent<Slider>().value = PlayerPrefs.GetFloat("mouseSens");
		optionsMenuParent.transform.FindChild("Panel/Background/AimSensitibility/AimSensSlider").GetComponent<Slider>().value = PlayerPrefs.GetFloat("mouseSensAim");
		optionsMenuParent.transform.FindChild("Panel/Background/Fovimage/FOVSlider").GetComponent<Slider>().value = PlayerPrefs.GetFloat("FOV");
		// On a first run the loads above read 0, and these defaults then replace them: volume 1,
		// look sensitivity 2, aim sensitivity 1, FOV 70, mute off.
		if (firstTime == true) {
			optionsMenuParent.transform.FindChild("Panel/Background/SoundOptions/EffectVolume").GetComponent<Slider>().value = 1;
			optionsMenuParent.transform.FindChild("Panel/Background/MouseSensImage/mouseSensSlider").GetComponent<Slider>().value = 2;
			optionsMenuParent.transform.FindChild("Panel/Background/AimSensitibility/AimSensSlider").GetComponent<Slider>().value = 1;
			optionsMenuParent.transform.FindChild("Panel/Background/Fovimage/FOVSlider").GetComponent<Slider>().value = 70;
			optionsMenuParent.transform.FindChild("Panel/Background/SoundOptions/muteAllButton").GetComponent<Toggle>().isOn = false;
			firstTime = false;
		}
	}

	public void Play(){
		Application.LoadLevel ("Level_002");
	}

	public void Options(){
		mainMenuParent.SetActive (false);
		optionsMenuParent.SetActive (true);
	}

	/// <summary>
	/// The two checks are independent. Leaving options returns to the main menu, and leaving info
	/// returns to options rather than to the main menu.
	/// </summary>
	public void Back(){
		if (optionsMenuParent.activeInHierarchy) {
			optionsMenuParent.SetActive(false);
			mainMenuParent.SetActive (true);
		}
		if (infoParent.activeInHierarchy) {
			infoParent.SetActive(false);
			optionsMenuParent.SetActive (true);
		}
	}
	
	public void Quit(){
		Application.Quit ();
	}

	public void Info(){
		optionsMenuParent.SetActive (false);
		infoParent.SetActive (true);
	}

	public void volumeLevel(){
		float volume = optionsMenuParent.transform.FindChild ("Panel/Background/SoundOptions/EffectVolume").GetComponent<Slider> ().value;
		// The label shows a percentage: a slider value of 0.456 displays as 46 %.
		optionsMenuParent.transform.FindChild ("Panel/Background/SoundOptions/soundText").GetComponent<Text> ().text = Mathf.Round (volume * 100) + " %";
		if (muted == false) {
			PlayerPrefs.SetFloat("audioVolume",volume);
		} else {
			PlayerPrefs.SetFloat("audioVolume",0);
		}
	}
	public void muteAll(){
		if (optionsMenuParent.transform.FindChild ("Panel/Background/SoundOptions/muteAllButton").GetComponent<Toggle> ().isOn) {
			muted = true;
			PlayerPrefs.SetFloat("audioVolume",0);
			optionsMenuParent.transform.FindChild ("Panel/Background/SoundOptions/EffectVolume").GetComponent<Slider> ().interactable = false;
		} else {
			muted = false;
			optionsMenuParent.transform.FindChild ("Panel/Background/SoundOptions/EffectVolume").GetComponent<Slider> ().interactable = true;
		}
	}

	public void mouseSensitivity(){
		float mouseSens = optionsMenuParent.transform.FindChild ("Panel/Background/MouseSensImage/mouseSensSlider").GetComponent<Slider> ().value;
		// Concatenating with an empty string turns the float into the label text.
		optionsMenuParent.transform.FindChild ("Panel/Background/MouseSensImage/msenstext").GetComponent<Text> ().text = "" + mouseSens;
		PlayerPrefs.SetFloat ("mouseSens", mouseSens);
	}

	public void mouseSensitivityAiming(){
		float mouseSensAim = optionsMenuParent.transform.FindChild ("Panel/Background/AimSensitibility/AimSensSlider").GetComponent<Slider> ().value;
		optionsMenuParent.transform.FindChild ("Panel/Background/AimSensitibility/msensaimtext").GetComponent<Text> ().text = "" + mouseSensAim;
		PlayerPrefs.SetFloat ("mouseSensAim", mouseSensAim);
	}

	public void Fov(){
		float fov = optionsMenuParent.transform.FindChild ("Panel/Background/Fovimage/FOVSlider").GetComponent<Slider> ().value;
		optionsMenuParent.transform.FindChild ("Panel/Background/Fovimage/fov-text").GetComponent<Text> ().text = "" + fov;
		PlayerPrefs.SetFloat ("FOV", fov);
	}

	public void hoverOverButton(){
		// Plays the hover sound by spawning a copy and destroying it when its clip has finished.
		Destroy(Instantiate(hover_sound_effect,transform.position,Quaternion.identity), hover_sound_effect.GetComponent<AudioSource>().clip.length);
	}
}
