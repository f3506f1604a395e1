/*
 * Runs first-person control for the player through a CharacterController. Each frame it turns the
 * body and camera with the mouse, then moves, then offsets the camera for head bob. Input stops
 * once healthManager reports the player dead. Move smooths ground speed per axis and keeps forward
 * speed while airborne. It applies aim, walk and weapon multipliers and adds its own vertical
 * velocity for gravity and jumps. The distance covered on the ground feeds a counter that sets
 * both the bob phase and the footstep timing. Aiming depends on playerShoot's current weapon and
 * changes the field of view, the mouse sensitivity and whether jumping is allowed.
 */
using UnityEngine;


public class playerMovement : MonoBehaviour {
	//Karaktrreri kontrol eden CharacterController
	private CharacterController cc;
	private playerShoot ps;

	/// <summary>
	/// Sum of distance moved while grounded; it is the bob phase and the footstep clock, and it is
	/// never reset here.
	/// </summary>
	float headBobCounter;
	float currentHeadBobX;
	float currentHeadBobY;

	//hizlanma
	public float backwardSpeedMultiplier = 4;
	public float forwardSpeedMultiplier = 8;
	public float sideSpeedMultiplier = 5.5f;
	public float jumpSpeed = 22;
	public float maxMoveSpeed;
	public float movementAcceleration = 0.3f;
	public float movementSideAcceleration = 0.3f;
	/// <summary>
	/// Counter value when the last footstep sound played.
	/// </summary>
	private float lastCount;

	public float mouseSensitivity = 2;
	public float mouseAimSensitivity = 1;
	private float clampVertical = 90.0f;

	public GameObject stepSound;
	public GameObject gethit;
	public GameObject stepAfterJumpSound;

	private float currentMovementSpeed;
	/// <summary>
	/// SmoothDamp velocity state for each smoothed speed; it must persist between frames.
	/// </summary>
	private float currentMovementSpeedV;
	private float currentSideSpeed;
	private float currentSideSpeedV;

	private float currentMouseSens;
	private float verticalRotation;
	private bool canJump = true;
	private Vector3 speed;
	/// <summary>
	/// Kept across frames: gravity accumulates into it while airborne, and a jump sets it to
	/// jumpSpeed.
	/// </summary>
	private float verticalVelocity;
	public float throwforceUp = 20;
	public float throwforceForward = 100;
	public float pickupreach = 3;
	public bool isWalking = false;
	public bool ismoving = false;
	private bool hasJustLanded = false;
	[HideInInspector]
	public bool isAiming = false;
	public float fovTimeMultiplier = 4;
	public float fovZoom = 20;
	[HideInInspector]
	public float fov;

	//speed of the bobbing
	private float headBobSpeed = 1;
	public float headBobAmountX = 0.2f;
	public float headBobAmountY = 0.2f;

	Vector3 lastPosition;
	// Use this for initialization
	void Start () {
		//mouse imlec goruntusu
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
		cc = GetComponent<CharacterController> ();
		ps = transform.GetComponent<playerShoot> ();
		currentMouseSens = mouseSensitivity;
		lastPosition = transform.position;

		Camera.main.fieldOfView = fov;
	}
	
	// Update is called once per frame
	void Update () {
		if (GetComponent<healthManager> ().isPlayerDead == false) {
			MouseLook ();
			Move ();
			HeadBob ();
		}

	}

	void HeadBob(){
		if (cc.isGrounded) {
			// Horizontal offset is sin(c)*amountX and height is -cos(2c)*amountY + 1.75*scaleY, so
			// the camera dips twice per sway. With c=0, scale 1 and amount 0.2, the height is
			// 1.55.
			Camera.main.transform.localPosition = new Vector3 (Mathf.Sin (headBobCounter) * headBobAmountX, Mathf.Cos (headBobCounter * 2) * headBobAmountY * -1 + 1.75f * transform.localScale.y, 0);
		}
	}



	void Move(){
		// Saved before moving so the distance covered this frame can be measured after cc.Move.
		lastPosition = transform.position;

		if (cc.isGrounded) {
			if (Input.GetAxisRaw ("Vertical") < 0) {
				// Moving backward uses the smaller multiplier. SmoothDamp eases toward the target
				// over about movementAcceleration seconds.
				currentMovementSpeed = Mathf.SmoothDamp (currentMovementSpeed, Input.GetAxisRaw ("Vertical") * backwardSpeedMultiplier, ref currentMovementSpeedV, movementAcceleration);
				currentSideSpeed = Mathf.SmoothDamp (currentSideSpeed, Input.GetAxisRaw ("Horizontal") * sideSpeedMultiplier, ref currentSideSpeedV, movementSideAcceleration);
				
				speed = new Vector3 (currentSideSpeed, 0, currentMovementSpeed);
				if (Mathf.Abs (Input.GetAxisRaw ("Vertical")) == 1 && Mathf.Abs (Input.GetAxisRaw ("Horizontal")) == 1) {
					// Scales full diagonal input by 0.7, close to 1/√2: forward 8 and side 5.5
					// become 5.6 and 3.85.
					speed *= 0.7f;
				}
			
			} else {
				currentMovementSpeed = Mathf.SmoothDamp (currentMovementSpeed, Input.GetAxisRaw ("Vertical") * forwardSpeedMultiplier, ref currentMovementSpeedV, movementAcceleration);
				currentSideSpeed = Mathf.SmoothDamp (currentSideSpeed, Input.GetAxisRaw ("Horizontal") * sideSpeedMultiplier, ref currentSideSpeedV, movementSideAcceleration);
				
				speed = new Vector3 (currentSideSpeed, 0, currentMovementSpeed);
				if (Mathf.Abs (Input.GetAxisRaw ("Vertical")) == 1 && Mathf.Abs (Input.GetAxisRaw ("Horizontal")) == 1) {
					speed *= 0.7f;
				
				}
			}

		} else {
			// In the air, forward speed is kept from the last grounded frame and sideways steering
			// eases toward only ±1.2.
			currentSideSpeed = Mathf.SmoothDamp(currentSideSpeed , Input.GetAxisRaw ("Horizontal")*1.2f,ref currentSideSpeedV,movementSideAcceleration);
			speed = new Vector3(currentSideSpeed, 0, currentMovementSpeed);		

		}

		//zoom girisinin kodlari
		if (ps.currentWeapon != null) {
			// Aiming with any weapon not tagged Grenade or Knife slows movement to 30 %, zooms,
			// switches to aim sensitivity and blocks jumping. With no weapon, none of these values
			// change.
			if (Input.GetButton ("Fire2") && ps.currentWeapon.tag != "Grenade" && ps.currentWeapon.tag != "Knife") {
				speed *= 0.3f;
				Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, fov - fovZoom, Time.deltaTime * fovTimeMultiplier);

				currentMouseSens = mouseAimSensitivity;
				canJump = false;
				isAiming = true;
			} else {
				currentMouseSens = mouseSensitivity;
				isAiming = false;
				canJump = true;

				Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, fov, Time.deltaTime * fovTimeMultiplier);
			}
		}

		if (cc.isGrounded == false) {
			// Gravity is added only while airborne, in units per second.
			verticalVelocity += Physics.gravity.y * Time.deltaTime;
		}

		//ustunden indigimde jump sesi
		if (cc.isGrounded) {
			// The landing sound plays once per move from air to ground, and also on the first
			// grounded frame.
			if (hasJustLanded == false) {
				hasJustLanded = true;
				if(stepAfterJumpSound!=null){
					Destroy(Instantiate(stepAfterJumpSound,transform.position,Quaternion.identity),stepAfterJumpSound.GetComponent<AudioSource>().clip.length);
				}
			}
		} else {
			hasJustLanded = false;
		}

		if (Input.GetButtonDown("Jump") && cc.isGrounded && canJump) {
			verticalVelocity = jumpSpeed;		
		}
	
		// Walking halves speed, but not while aiming.
		if (Input.GetButton ("Walk") && isAiming == false) {
			isWalking = true;
			speed *= 0.5f;
		} else {
			isWalking = false;
		}

		//sol silahsiz hizlanma
		if (GetComponent<playerShoot> ().currentWeapon == null || GetComponent<playerShoot>().currentWeapon.name.Equals("Knife")) {
			speed *= 1.15f;
		}

		// The vertical component is replaced after all multipliers, so they scale horizontal speed
		// only.
		speed = new Vector3 (speed.x, verticalVelocity, speed.z);
		// Converts local input directions to world space using the body's yaw.
		speed = transform.rotation * speed;

		cc.Move (speed*Time.deltaTime);

		//hareket etmeyi kontrol 
		if (cc.isGrounded && lastPosition != transform.position) {
			// A blocked move leaves the position unchanged and adds nothing. While airborne,
			// ismoving keeps its last value.
			headBobCounter += Vector3.Distance(lastPosition,transform.position) * headBobSpeed;
			ismoving = true;
		} else if(cc.isGrounded){
			ismoving = false;			
		}

		//adim
		if (headBobCounter !=0 && headBobCounter - lastCount > 1.7f) {
			lastCount = headBobCounter;
			if(stepSound!=null){
				if(isWalking == false){
					var running = (GameObject)Instantiate(stepSound,transform.position,Quaternion.identity);
					running.GetComponent<AudioSource>().pitch = Random.Range(0.75f,1.25f);
					Destroy(running,running.GetComponent<AudioSource>().clip.length);
				} else {
					var walking = (GameObject)Instantiate(stepSound,transform.position,Quaternion.identity);
					walking.GetComponent<AudioSource>().pitch = Random.Range(0.75f,1.25f);
					walking.GetComponent<AudioSource>().volume = 0.3f;
					Destroy(walking,walking.GetComponent<AudioSource>().clip.length);
				}
			}
		}
	}

	//fare dondurme
	void MouseLook(){
		//yatay hareket
		transform.Rotate (0, Input.GetAxisRaw ("Mouse X") * currentMouseSens, 0);
		//dikey hareket
		verticalRotation -= Input.GetAxisRaw ("Mouse Y") * currentMouseSens;
		verticalRotation = Mathf.Clamp (verticalRotation, -clampVertical, clampVertical);
		Camera.main.transform.localEulerAngles = new Vector3 (verticalRotation, Camera.main.transform.localEulerAngles.y, Camera.main.transform.localEulerAngles.z);
	}

	public float getHeadbobCounter(){
		return headBobCounter;

	}


}
