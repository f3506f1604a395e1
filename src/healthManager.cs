/*
 * Tracks health for the object it is attached to, applies damage and healing, and handles reaching
 * zero. Objects with a Rigidbody fall as loose physics bodies, lower the scene's enemy count and
 * disable this script. Objects without one are treated as the player: the death screen shows the
 * survival time, then the level reloads. Start must find a GameMaster-tagged object that carries
 * GeneralScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class healthManager : MonoBehaviour {
	public float Health = 100;
	public bool isPlayerDead;
	/// <summary>
	/// Seconds between the death screen appearing and the level reloading.
	/// </summary>
	float waitingTime = 2;
	GameObject gm;
	GeneralScript gs;
	public GameObject gethit;
	public GameObject healthBar;
	Slider healthbarSlider;
	float timer;
	public bool tookDamage = false;



	// Use this for initialization
	void Start () {
		if (healthBar != null) {
			healthbarSlider = healthBar.GetComponent<Slider>();
		}
		gm = GameObject.FindGameObjectWithTag ("GameMaster");
		gs = gm.GetComponent<GeneralScript> ();
	
	}
	
	// Update is called once per frame
	void Update () {
		checkIfDead ();
		playerGUI ();
		// tookDamage is cleared after playerGUI has read it, so the slider refreshes once per change
		// and the flag lives for one frame.
		if (tookDamage == true) {
			tookDamage = false;
		}
		if (isPlayerDead == true) {
			// The death screen's active state makes this block run once, so the reload time is
			// fixed from the first dead frame; dying at Time.time 30 reloads on the first frame
			// after 32.
			if (!gs.diedGUI.activeInHierarchy) {
				gs.diedGUI.SetActive (true);
				gs.playerGUI.SetActive (false);
				gs.levelgui.SetActive (false);
				gs.endTimer = Time.time;
				gs.gameTime = gs.endTimer - gs.startTimer;
				gs.diedGUI.GetComponentInChildren<Text> ().text = "<b>YOU DIED. \nYOU LIVED: " + Mathf.Round(gs.gameTime) + " Seconds</b>";
				timer = Time.time + waitingTime;
			}
			if (Time.time > timer) {
				Application.LoadLevel (Application.loadedLevel);
			}
		}
	}	

	void playerGUI(){
		if (tookDamage == true) {
			if(healthBar!=null && healthbarSlider!=null){
				healthbarSlider.value = Health;
			}

		}
	}

	void checkIfDead(){
		if (Health <= 0) {
			if (GetComponent<Rigidbody> () != null) {
				transform.GetComponent<Rigidbody> ().isKinematic = false;
				transform.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
				Physics.IgnoreLayerCollision (9, 10);
				Physics.IgnoreLayerCollision (10, 10);
				gs.enemyCount -= 1;
				// Disabling stops Update, so the enemy count is lowered only once for this object.
				this.enabled = false;
			} else {
				isPlayerDead = true;
				Cursor.visible = true;
				Cursor.lockState = CursorLockMode.None;
			}
		}
	}

	public void takeDamage(float damage){
		// Damage is ignored once health is at or below zero, but one hit can overshoot: 5 minus 20
		// leaves -15.
		if (Health > 0) {
			Health -= damage;
			tookDamage = true;
			if(transform.tag == "Player" && gethit!= null){
				// The spawned hit effect is removed when its audio clip has finished.
				Destroy(Instantiate(gethit,transform.position,Quaternion.identity),gethit.GetComponent<AudioSource>().clip.length);
			}

		}

	}

	public void heal(){
		// Adds a flat 10 with no upper limit, so 95 becomes 105.
		Health += 10;
		tookDamage = true;
	}

	public float getCurrentHealth(){
		return Health;

	}

}
