/*
 * Drives the rolling player through a Rigidbody. Each frame it checks for a fall, ground contact
 * and the speed keys, then, while grounded, steers the velocity toward the camera's flat forward
 * direction. Speed rises in Increment steps toward MaxSpeed and drops in double steps to the start
 * speed; a boost lasts 5 seconds, multiplies speed by 1.25 and keeps ScoreModifier at 2. Nothing
 * moves while the player is dead, the game is paused or GameManager's countdown is above zero.
 */
using UnityEngine;

public class HamsterController : MonoBehaviour
{
	public bool Dead;

	public AudioClip[] Sounds;

	public Rigidbody PlayerRigidBody;
	public float Speed = 4f;
	float startSpeed = 6;
	public float MaxSpeed = 10;
	public MoveDirection MovementDirection = MoveDirection.South;
	public float Increment = 2.5f;

	public bool Grounded = true;

	float currentSpeed = 1;

	GameManager gameManager;

	bool started;
	bool tiltControls;
	HUDMessage hudMessage;
	float previousY;

	MoveDirection currentTiltDirection = MoveDirection.None;

	System.DateTime lastTurn = System.DateTime.Now;

	System.DateTime lastSpeedIncrease = System.DateTime.Now;

	public bool Boosted;

	public Vector3 LastSafeSpot;

	Quaternion startRotation;

	[SerializeField]
	Transform groundCheckPoint;

	[SerializeField]
	GameObject speedParticle;


	float sensitivityX = 2.5f, sensitivityY = 8;

	// Use this for initialization
	void Start()
	{
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();

		PlayerRigidBody = GetComponent<Rigidbody>();

		// The inspector value of Speed becomes the floor for DecreaseSpeed and the value
		// ContinueGame restores.
		startSpeed = Speed;

		LastSafeSpot = transform.position;
		startRotation = transform.rotation;

		// A stored 1 turns tilt on; any other value, unset included, means off.
		tiltControls = PlayerPrefs.GetInt("TiltControls") == 1;

		InvokeRepeating("CheckY", 1, 0.5f);
	}

	void CheckY()
	{
		previousY = transform.position.y;
	}

	void CheckGrounded()
	{
		Grounded = false;
		RaycastHit hit;
		// Casts 0.75 units straight down and skips the Player and IgnoreGroundCheck layers, so the
		// player's own colliders never count as ground.
		if (Physics.Raycast(groundCheckPoint.position, -Vector3.up, out hit, 0.75f, ~(1 << LayerMask.NameToLayer("Player") | (1 << LayerMask.NameToLayer("IgnoreGroundCheck")))))
		{
			Grounded = true;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (Dead || gameManager.Paused || gameManager.CountDown > 0)
			return;

		// Falling below y -10 counts as death, and the return ends the frame before the body is
		// touched.
		if (transform.position.y < -10)
		{
			Die();
			return;
		}

		CheckGrounded();

		// Eases toward Speed, so a speed change takes effect over several frames.
		currentSpeed = Mathf.Lerp(currentSpeed, Speed, Time.deltaTime);

		if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
		{
			IncreaseSpeed();
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
		{
			DecreaseSpeed();
		}


		float boostSpeedEffect = 1f;

		float currSpeedTemp = currentSpeed;

		// Clears the kinematic state that Stop set, once play resumes.
		PlayerRigidBody.isKinematic = false;

		if (Boosted)
		{
			// The boost ends 5 seconds after Boost(); expiry is only checked here, so it ends only
			// while this Update runs.
			if ((System.DateTime.Now - lastBoost).TotalMilliseconds > 5000)
			{
				StopBoost();
			}
			else
			{
				gameManager.ScoreModifier = 2;
				// For example, a currentSpeed of 8 becomes 10 while boosted.
				boostSpeedEffect = 1.25f;
			}
		}

		currSpeedTemp *= boostSpeedEffect;

		// Velocity is set only on the ground; in the air, physics carries the last velocity plus
		// gravity.
		if (Grounded)
		{
			Vector3 forward = Camera.main.transform.forward;
			forward.y = 0;
			forward.Normalize();

			Vector3 velDir = PlayerRigidBody.velocity.normalized;
			velDir.y = 0;
			velDir.Normalize();

			// Blends the flat travel direction toward the camera's so the player turns gradually;
			// a boosted player snaps straight to the camera direction instead.
			currentVector = Vector3.Lerp(velDir, forward, Time.deltaTime * 4);
			if (!Boosted)
			{
				PlayerRigidBody.velocity = currentVector * currSpeedTemp;

			}
			else
			{
				PlayerRigidBody.velocity = forward * (currSpeedTemp);
			}
		}

	}

	void HandleTouches()
	{
		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touches.Length; i++)
			{
				Touch touch = Input.touches[i];

				if (touch.phase == TouchPhase.Moved)
				{
					if (touch.deltaPosition.x > -1f)
						if (touch.deltaPosition.x < 1f)
							continue;

					float x = touch.deltaPosition.x * 0.1f;
					float y = touch.deltaPosition.y * 0.1f;


					x = Mathf.Clamp(x, -10, 10);
					y = Mathf.Clamp(y, -10, 10);

					if (y > sensitivityY * -1 && y < sensitivityY)
						continue;
				}
			}
		}

	}

	MoveDirection GetTiltDirection()
	{
		Vector3 a = Input.acceleration;

		// Tilt y above 0 gives West for x below 0 or North for x above 0; y below 0 gives South or
		// East; a zero on either axis gives None.
		if (a.y > 0)
		{
			if (a.x < 0) //up left
				return MoveDirection.West;
			else if (a.x > 0)
				return MoveDirection.North;
		}
		else if (a.y < 0)
		{
			if (a.x < 0)
				return MoveDirection.South;
			else if (a.x > 0)
				return MoveDirection.East;
		}

		return MoveDirection.None;
	}

	public void IncreaseSpeed()
	{
		if (Speed < MaxSpeed)
		{
			// Repeats every second while Speed is below MaxSpeed. With the defaults it goes 4,
			// 6.5, 9, 11.5 and then stops, since 11.5 is not below 10.
			Speed += Increment;

			Invoke("IncreaseSpeed", 1);
		}
	}

	void DecreaseSpeed()
	{
		// Ignores any press within 200 ms of the last accepted one.
		if ((System.DateTime.Now - lastSpeedIncrease).TotalMilliseconds < 200)
			return;

		lastSpeedIncrease = System.DateTime.Now;

		// Each drop is twice a rise and is floored at the start speed: with the defaults, 9 - 5
		// gives 4.
		Speed -= Increment * 2;

		if (Speed < startSpeed)
			Speed = startSpeed;
	}

	public void ContinueGame()
	{
		Dead = false;

		Stop();
		PlayerRigidBody.isKinematic = false;
		PlayerRigidBody.useGravity = true;

		transform.rotation = Quaternion.Euler(Vector3.zero);

		transform.position = LastSafeSpot;

		Camera.main.gameObject.GetComponent<Orbit>().Reset();

		FindObjectOfType<HamsterAnimator>().ResetRotation();

		transform.rotation = startRotation;
		GameObject.Find("Hamster").transform.rotation = Quaternion.Euler(Vector3.zero);

		Speed = startSpeed;
	}

	public void Stop()
	{
		PlayerRigidBody.velocity = Vector3.zero;
		PlayerRigidBody.angularVelocity = Vector3.zero;
		// Kinematic with zero velocity holds the body still until Update clears the kinematic
		// state after the countdown.
		PlayerRigidBody.isKinematic = true;
	}

	Vector3 currentVector;


	GameObject currentCollision;

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Chunk")
		{
			currentCollision = collision.gameObject;
			Grounded = true;

		}
	}

	void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject.tag == "Chunk")
		{
			// Only leaving the chunk touched last clears Grounded; leaving an older chunk while
			// resting on a newer one does not.
			if (collision.gameObject == currentCollision)
			{
				Grounded = false;
			}
		}
	}

	public void Boost()
	{
		Boosted = true;
		lastBoost = System.DateTime.Now;
		gameManager.StartMotionBlur();
		speedParticle.SetActive(true);
	}

	public void StopBoost()
	{
		Boosted = false;
		gameManager.ScoreModifier = 1;
		gameManager.StopMotionBlur();
		speedParticle.SetActive(false);
	}

	System.DateTime lastBoost = System.DateTime.Now;

	void Die()
	{
		Dead = true;

		// Ends any boost first, which resets the score modifier and the blur before game over.
		StopBoost();

		PlayerRigidBody.isKinematic = true;
		PlayerRigidBody.useGravity = false;

		GameOver();
	}

	void GameOver()
	{
		gameManager.GameOver();
	}

	void Respawn()
	{

		Application.LoadLevel(0);
	}

}
