/*
 * Copies the saved field of view, mouse sensitivities and volume onto the player's movement and
 * the audio listener when the level wakes, then records the level's start time. It also holds the
 * level's GUI panels and its enemy count for other scripts to use.
 */
using UnityEngine;

public class GeneralScript : MonoBehaviour {
	public GameObject diedGUI;
	public GameObject playerGUI;
	public GameObject levelgui;
	public float startTimer;
	public float endTimer;
	public float gameTime;
	public int enemyCount;

	// The saved options reach the player before its Start.
	void Awake () {
		// The lookup gives the first active object tagged Player; the level builds exactly one.
		playerMovement pm = GameObject.FindGameObjectWithTag ("Player").GetComponent<playerMovement> ();
		pm.fov = PlayerPrefs.GetFloat ("FOV");
		pm.mouseSensitivity = PlayerPrefs.GetFloat ("mouseSens");
		pm.mouseAimSensitivity = PlayerPrefs.GetFloat ("mouseSensAim");
		AudioListener.volume = PlayerPrefs.GetFloat ("audioVolume");
	}

	void Start () {
		startTimer = Time.time;
	}
}
