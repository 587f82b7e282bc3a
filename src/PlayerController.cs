/*
 * Runs the player in a forward-moving ball game. Update reads swipe or tilt input into the
 * MOVING_LEFT, MOVING_RIGHT and JUMPING flags, and FixedUpdate turns those flags into a rigidbody
 * velocity on every physics step. Forward speed eases toward Speed, which IncreaseSpeed raises on
 * a repeating timer. Boosts scale the speed for a limited time. Crash and falling both lead to
 * Die, which hands over to the GameManager. ContinueGame respawns the player at LastSafeSpot.
 */
using UnityEngine;
using System;

public class PlayerController : MonoBehaviour
{
	public bool Dead = false;
	public AudioClip[] Sounds;
	[SerializeField] private Transform camHolder;
	[SerializeField] private Transform model;
	[SerializeField] private GameObject explosionPrefab;
	[SerializeField] private float lookThreshold = 15;
	
	// Config settings
	public float Speed = 4f;
	/// <summary>
	/// Start overwrites this with Speed's inspector value; it is the floor for DecreaseSpeed and
	/// the reset value for ContinueGame.
	/// </summary>
	private float startSpeed = 4f;
	public float MaxSpeed = 10f;
	public float Increment = 2.5f;
	public float SideSpeed = 4f;
	[SerializeField] private float jumpAmount = 15f;
	[SerializeField] private float rotAmount = 20f;
	
	// Current settings
	public bool Grounded = true;
	/// <summary>
	/// Eases toward Speed in FixedUpdate, so a jump in Speed is felt gradually.
	/// </summary>
	private float currentSpeed = 1;
	private float distToGround;
	private MoveDirection currentTiltDirection = MoveDirection.None;
	private DateTime lastTurn = DateTime.Now;

	// Objects/Components 
	private GameManager gameManager;
	private bool started = false;
	private bool tiltControls = false;
	private HUDMessage hudMessage;
	/// <summary>
	/// IncreaseSpeed and DecreaseSpeed share this timestamp, so a speed change within 200 ms of
	/// either one is dropped.
	/// </summary>
	private DateTime lastSpeedIncrease = DateTime.Now;
	
	// Swipe settings
	private float sensitivityX = 2.5f;
	private float sensitivityY = 8.0f;
	private float speedModifier = 1f;
	private float startLookAngle = 0f;
	
	public Rigidbody PlayerRigidBody;
	public Vector3 LastSafeSpot;
	public bool Boosted = false;
	
	private Quaternion startRotation;
	[SerializeField] private Transform groundCheckPointLeft;
	[SerializeField] private Transform groundCheckPointRight;
	[SerializeField] private GameObject speedParticle;
	
	private AudioSource audioSource;
	[SerializeField] private AudioClip audioJump;
	[SerializeField] private AudioClip audioExplode;
	[SerializeField] private AudioClip audioLand;

	/// <summary>
	/// Update sets these flags and FixedUpdate reads them; FixedUpdate clears JUMPING after a
	/// single physics step.
	/// </summary>
	private bool MOVING_LEFT = false;
	private bool MOVING_RIGHT = false;
	private bool JUMPING = false;
	
	private DateTime lastBoost = DateTime.Now;
	private DateTime lastJumpSound = DateTime.Now;

	void Start ()
	{
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		hudMessage = GameObject.Find("HUD Message").GetComponent<HUDMessage>();
		audioSource = GetComponent<AudioSource>();
		PlayerRigidBody = GetComponent<Rigidbody>();
		LastSafeSpot = transform.position;
		Grounded = true;
		startSpeed = Speed;
		startRotation = transform.rotation;
		tiltControls = PlayerPrefs.GetInt("TiltControls") == 1 ? true : false;
		// First call comes after 1 s, then one every 2 s. With the defaults (4, step 2.5, max 10),
		// Speed goes 4, 6.5, 9, 11.5 and then stops, because the cap is checked before the step is
		// added.
		InvokeRepeating("IncreaseSpeed", 1.0f, 2.0f);
	}

	private void CheckGrounded()
	{
		Vector3 pointLeft = groundCheckPointLeft.position;
		Vector3 pointRight = groundCheckPointRight.position;
		
		var onGround = false;
		
		RaycastHit hit;
		// Casts a ray 1 unit straight down from each check point, skipping the Player and
		// IgnoreGroundCheck layers; a hit under either point counts as grounded.
		if (Physics.Raycast(pointLeft, -Vector3.up, out hit, 1f, ~(1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("IgnoreGroundCheck")))) {
			onGround = true;
		}

		RaycastHit hit2;
		if (Physics.Raycast(pointRight, -Vector3.up, out hit2, 1f, ~(1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("IgnoreGroundCheck")))) {
			onGround = true;
		}

		// The landing sound plays only on the frame that changes the player from airborne to
		// grounded.
		if (!Grounded && onGround && PlayerPrefs.GetInt("MuteEffects") == 0) {
			audioSource.PlayOneShot(audioLand);
		}
		
		Grounded = onGround;
	}

	private void CheckSafe()
	{
		if (Grounded) {
			// Stores a point 10 units above the current position, so a respawn drops onto the
			// ground instead of into it.
			LastSafeSpot = new Vector3(transform.position.x, transform.position.y + 10, transform.position.z);
		}
	}

	void Update ()
	{
		// While dead, paused or counting down, this also skips clearing isKinematic, so a body
		// frozen by Stop stays frozen until play resumes.
		if (Dead || gameManager.Paused || gameManager.CountDown > 0) {
			return;
		}
		
		PlayerRigidBody.isKinematic = false;

		CheckGrounded();

		// Steering resets on every grounded frame, so on the ground it lasts only while input is
		// held; in the air the last direction carries on.
		if (Grounded) {
			MOVING_LEFT = false;
			MOVING_RIGHT = false;
		}
		
		int controlMethodSetting = PlayerPrefs.GetInt("ControlMethod");
		ControlMethod controlMethod = (ControlMethod)controlMethodSetting;
		
		if (controlMethod == ControlMethod.SWIPE) {
			for (int i=0; i < Input.touchCount; i++) {
				Touch touch = Input.GetTouch(i);

				// The right quarter and the left quarter of the screen steer, and the middle
				// queues a jump. For example, on a screen 1080 wide, x ≥ 810 sets MOVING_LEFT and
				// x ≤ 270 sets MOVING_RIGHT. A touch on the opposite side first clears the current
				// direction and sets the new one on a later frame.
				if (touch.position.x >= Screen.width - Screen.width / 4) {
					if (!MOVING_RIGHT) {
						MOVING_LEFT = true;
					}
					MOVING_RIGHT = false;
				} else if (touch.position.x <= Screen.width / 4) {
					if (!MOVING_LEFT) {
						MOVING_RIGHT = true;
					}
					MOVING_LEFT = false;
				} else {
					// Returning stops any later touches in this frame from being read once a jump
					// is queued.
					if (!JUMPING) {
						JUMPING = true;
						return;
					}
				}
			}
		} else if (controlMethod == ControlMethod.TILT) {
			Vector3 v = Input.acceleration;

			// Tilt has a dead zone of ±0.125 on the x acceleration; inside it, the flags keep
			// their previous values.
			if (v.x > 0.125f) {
				MOVING_LEFT = true;
				MOVING_RIGHT = false;
			} else if (v.x < -0.125f) {
				MOVING_RIGHT = true;
				MOVING_LEFT = false;
			}
			
			for (int i=0; i < Input.touchCount; i++) {
				if (!JUMPING) {
					JUMPING = true;
					return;
				}
			}
		}
	}

	void FixedUpdate ()
	{
		if (Dead || gameManager.Paused || gameManager.CountDown > 0) {
			return;
		}
		
		// For example, with a 0.02 step, currentSpeed 4 and Speed 6.5, the next value is 4.05.
		currentSpeed = Mathf.Lerp(currentSpeed, Speed, Time.deltaTime);

		float moveSpeed = currentSpeed * speedModifier;

		if (transform.position.y < -10f) {
			Die();
		}

		float newX = 0;
		// Keeps the current vertical velocity so that gravity and falls still act; only x and z
		// are set directly.
		float newY = PlayerRigidBody.velocity.y;		
		float rotZ = 0f;

		if (MOVING_LEFT) {
			newX = SideSpeed;
			rotZ = rotAmount * -1;
		} else if (MOVING_RIGHT) {
			newX = SideSpeed * -1;
			rotZ = rotAmount;
		}
		
		model.rotation = Quaternion.Lerp(model.rotation, Quaternion.Euler(new Vector3(0f, 0f, rotZ)), Time.deltaTime * 4f);

		if (JUMPING) {
			if (Grounded) {
				// The sound is limited to once every 500 ms, but the jump velocity below is
				// applied on every grounded jump.
				if ((DateTime.Now - lastJumpSound).TotalMilliseconds > 500) {
					lastJumpSound = DateTime.Now;
					
					if (PlayerPrefs.GetInt("MuteEffects") == 0) {
						audioSource.PlayOneShot(audioJump);
					}
				}
				newY = jumpAmount;
			}
			// Cleared even when airborne, so a jump pressed in mid-air is thrown away rather than
			// stored.
			JUMPING = false;
		}


		float boostSpeedEffect = 1f;


		if (Boosted) {
			// A boost lasts 5 s from lastBoost. For example, currentSpeed 8 with no speed modifier
			// becomes 10 while the boost is active.
			if ((DateTime.Now - lastBoost).TotalMilliseconds > 5000) {
				StopBoost();
			} else {
				gameManager.ScoreModifier = 2;
				boostSpeedEffect = 1.25f;
			}
		}

		moveSpeed *= boostSpeedEffect;

		// Apply forces

		PlayerRigidBody.velocity = new Vector3(newX, newY, moveSpeed);
	}

	float GetLookAngle ()
	{
		// Takes the offset from the player to the camera at the camera's own height, turns it into
		// camera space, and returns its angle in degrees from Atan2.
		Vector3 v3 = Camera.main.transform.position - new Vector3(transform.position.x, Camera.main.transform.position.y, transform.position.z);
		v3 = Camera.main.transform.InverseTransformDirection(v3);
		
		float ang = Mathf.Atan2(v3.y, v3.x) * Mathf.Rad2Deg;
		return ang;
	}

	MoveDirection GetTiltDirection ()
	{
		Vector3 v = Input.acceleration;

		// Returns a quadrant based on the signs of x and y; if either axis reads exactly zero, the
		// result is None.
		if (v.y > 0f) {
			if (v.x < 0f) {
				return MoveDirection.West;
			} else if (v.x > 0f) {
				return MoveDirection.North;
			}
		} else if (v.y < 0f) {
			if (v.x < 0f) {
				return MoveDirection.South;
			} else if (v.x > 0f) {
				return MoveDirection.East;
			}
		}

		return MoveDirection.None;
	}

	public void IncreaseSpeed ()
	{
		if ((DateTime.Now - lastSpeedIncrease).TotalMilliseconds < 200) {
			return;
		}
		
		lastSpeedIncrease = DateTime.Now;
		
		if (Speed < MaxSpeed) {
			Speed += Increment;
		}
	}
	
	private void DecreaseSpeed ()
	{
		if ((DateTime.Now - lastSpeedIncrease).TotalMilliseconds < 200) {
			return;
		}
		
		lastSpeedIncrease = DateTime.Now;
		hudMessage.ShowMessage("Speed DOWN");
		// Drops Speed by two steps, for example from 9 to 4, and never below startSpeed.
		Speed -= Increment * 2;
		if (Speed < startSpeed) {
			Speed = startSpeed;
		}
	}
	
	public void BoostSpeed ()
	{
		// Cancelling the pending reset means a repeated boost restarts the 5 s timer, so an
		// earlier timer cannot end it early.
		CancelInvoke("ReturnToNormalSpeed");
		speedModifier = 1.5f;
		Invoke("ReturnToNormalSpeed", 5f);
	}
	
	private void ReturnToNormalSpeed ()
	{
		speedModifier = 1f;
	}
	
	public void Boost ()
	{
		Boosted = true;
		lastBoost = DateTime.Now;
		gameManager.StartMotionBlur();
		speedParticle.SetActive(true);
	}
	
	public void StopBoost ()
	{
		Boosted = false;
		gameManager.ScoreModifier = 1;
		gameManager.StopMotionBlur();
		speedParticle.SetActive(false);
	}

	public void ContinueGame ()
	{
		Dead = false;
		
		model.gameObject.SetActive(true);
		model.gameObject.transform.rotation = Quaternion.identity;
		
		transform.position = LastSafeSpot;
		transform.rotation = startRotation;
		PlayerRigidBody.velocity = Vector3.zero;
		PlayerRigidBody.angularVelocity = Vector3.zero;
		
		// Speed itself is kept, so after a respawn currentSpeed eases back up toward it.
		currentSpeed = startSpeed;

		GameObject.Find("Camera Container").GetComponent<CameraFollow>().GoToOffset();
	}

	public void Stop ()
	{
		// Lowers currentSpeed by 1 with a floor of 1, then freezes the body; Update clears
		// isKinematic on the next frame when play is active.
		currentSpeed--;
		if (currentSpeed < 1) {
			currentSpeed = 1;
		}
		
		PlayerRigidBody.velocity = Vector3.zero;
		PlayerRigidBody.angularVelocity = Vector3.zero;
		PlayerRigidBody.isKinematic = true;
	}

	public void Crash ()
	{
		// This guard stops a second crash from spawning another explosion or calling GameOver
		// again.
		if (Dead) {
			return;
		}
		
		model.gameObject.SetActive(false);

		Instantiate(explosionPrefab, transform.position, Quaternion.identity);

		if (PlayerPrefs.GetInt("MuteEffects") == 0) {
			audioSource.PlayOneShot(audioExplode);
		}

		Die();
	}

	void Die ()
	{
		Dead = true;
		gameManager.GameOver();
	}
}
