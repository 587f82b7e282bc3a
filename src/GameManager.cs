/*
 * Runs one game run. On Awake it picks a chunk colour and lays three chunks ahead of the first
 * Chunk in the scene; each later NextChunk call adds one more chunk and may place a single goal
 * marker once the saved best distance is passed. Update tracks the furthest z distance and times
 * out the magnet, and it does nothing while CountDown is above zero. PickupItem, GameOver,
 * ContinueGame and BankGems keep the score and the PlayerPrefs totals in step, and ContinueGame
 * takes back the totals that GameOver added.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class GameManager : MonoBehaviour
{
	public GameObject[] PossibleChildren;
	public GameObject TestChunk;

	public Color[] PossibleColours;
	public Color[] PossibleModelColours;
	public Color ChunkColour = Color.red;
	public Color PreviousColour = Color.blue;

	public int ScoreModifier = 1;
	public int Score;

	public bool Paused;

	PlayerController player;
	Transform playerTransform;
	Vector3 startPos;

	Chunk LastChunk;

	public int CountDown = 4;

	UniversalAudio universalAudio;
	UIManager uiManager;

	[SerializeField]
	PostProcessingProfile postProcessingProfile;

	public bool Magnet;

	public float DistanceTravelled;

	[SerializeField]
	GameObject goalPrefab;

	[SerializeField]
	GameObject magnetParticle;

	bool spawnedGoal;

	public int NumChunks = 26;

	public GameObject SafeChunk;

	void Awake()
	{
		// With int arguments Random.Range excludes the maximum, so any index from 0 to Length-1
		// can come up; PossibleColours must not be empty.
		ChunkColour = PossibleColours[Random.Range(0, PossibleColours.Length)];

		// The chain grows from whatever Chunk FindObjectOfType returns, and each NextChunk call
		// moves LastChunk forward.
		LastChunk = FindObjectOfType<Chunk>();

		// Three calls lay three chunks before play starts; any call stops early if the previous
		// chunk gives no next chunk.
		NextChunk();
		NextChunk();
		NextChunk();

	}

	void Start()
	{
		PlayerPrefs.SetInt("Gems", 88888);

		universalAudio = GameObject.Find("Universal Audio").GetComponent<UniversalAudio>();
		uiManager = GetComponent<UIManager>();

		playerTransform = GameObject.Find("Player").transform;
		player = playerTransform.gameObject.GetComponent<PlayerController>();



		// Swaps the chunk colour every 10 seconds, the first time 10 seconds after Start.
		InvokeRepeating("NewColour", 10f, 10f);

		Time.timeScale = 1f;

		// CountDown 0 lets this Update and the player's Update run at once; ResetCountdown raises
		// it to 4 for a timed restart.
		CountDown = 0;
	}

	void DoCountDown()
	{
		// Drops any other pending DoCountDown, so two ResetCountdown calls still produce one
		// countdown.
		CancelInvoke("DoCountDown");

		universalAudio.PlayCountDown();

		// Trace from 4: it shows 3, 2 and 1 one second apart, then at 1 it shows GO, speeds the
		// player up and drops to 0, which ends the freeze in Update.
		if (CountDown > 1)
		{
			CountDown--;

			uiManager.ShowMessage(CountDown.ToString());

			Invoke("DoCountDown", 1f);
		}
		else
		{
			uiManager.ShowMessage("GO");
			player.IncreaseSpeed();

			if (GameObject.Find("Music Manager") != null)
				GameObject.Find("Music Manager").GetComponent<MusicManager>().FadeUp();

			CountDown--;
		}
	}

	public void ResetCountdown()
	{
		player.Stop();

		CountDown = 4;
		Invoke("DoCountDown", 1f);
	}

	void Update()
	{
		if (CountDown > 0)
			return;

		// This equals the z gap to startPos, so only forward and back travel counts; for example,
		// z 42 with startPos.z 0 gives 42.
		float distFromStart = Vector3.Distance(startPos, new Vector3(startPos.x, startPos.y, playerTransform.position.z));
		// Keeps the maximum, so moving back never lowers the recorded distance.
		if (distFromStart > DistanceTravelled)
			DistanceTravelled = distFromStart;


		if (Magnet)
		{
			// The magnet lasts 8 seconds from the last StartMagnet, and another magnet pickup
			// restarts the clock.
			if ((System.DateTime.Now - lastMagnet).TotalMilliseconds > 8000)
			{
				StopMagnet();
			}
		}
	}

	System.DateTime lastMagnet = System.DateTime.Now;

	public bool ContinueGame()
	{
		float numGames = PlayerPrefs.GetFloat("TotalGames");
		float totalDistanceTravelled = PlayerPrefs.GetFloat("TotalDistance");

		// Takes back the game and distance that GameOver added, because the run goes on and
		// GameOver adds them again when it really ends.
		PlayerPrefs.SetFloat("TotalGames", numGames - 1);
		PlayerPrefs.SetFloat("TotalDistance", totalDistanceTravelled - DistanceTravelled);

		ResetCountdown();
		player.ContinueGame();

		return true;
	}

	public void NextChunk()
	{

		GameObject newChunk = LastChunk.NextChunk();

		// Null means the previous chunk has no successor, and LastChunk stays where it was.
		if (newChunk == null)
			return;

		LastChunk = newChunk.GetComponent<Chunk>();

		Vector3 chunkPos = newChunk.transform.position;

		float distFromStart = Vector3.Distance(startPos, new Vector3(startPos.x, startPos.y, chunkPos.z));
		float bestDistance = PlayerPrefs.GetFloat("BestDistance");

		// A goal is placed at most once per game, and only when a best distance is saved
		// (nonzero), the chunk is more than 10 units from the start and it lies beyond that best.
		if (!spawnedGoal && bestDistance != 0)
			if (distFromStart > 10)
				if (distFromStart > bestDistance)
				{
					// The 0.634 sideways offset follows the chunk's mirroring: scale x of -1
					// shifts the goal left, and any other scale shifts it right.
					if (newChunk.transform.localScale.x == -1)
					{
						chunkPos = new Vector3(chunkPos.x - 0.634f, chunkPos.y, chunkPos.z);
					}
					else
					{
						chunkPos = new Vector3(chunkPos.x + 0.634f, chunkPos.y, chunkPos.z);
					}

					Instantiate(goalPrefab, chunkPos, Quaternion.identity);
					spawnedGoal = true;
				}


	}

	void NewColour()
	{
		// PreviousColour keeps the colour being replaced; the new pick can equal the old one.
		PreviousColour = ChunkColour;
		ChunkColour = PossibleColours[Random.Range(0, PossibleColours.Length)];
	}

	public void StartMotionBlur()
	{
		// Called on boost to set frame blending to 0.75; StopMotionBlur writes it back to 0.
		var motionBlur = postProcessingProfile.motionBlur.settings;
		motionBlur.frameBlending = 0.75f;
		postProcessingProfile.motionBlur.settings = motionBlur;
	}

	public void StopMotionBlur()
	{
		var motionBlur = postProcessingProfile.motionBlur.settings;
		motionBlur.frameBlending = 0;
		postProcessingProfile.motionBlur.settings = motionBlur;
	}

	public void StartMagnet()
	{
		lastMagnet = System.DateTime.Now;
		Magnet = true;
		magnetParticle.SetActive(true);
	}

	public void StopMagnet()
	{
		Magnet = false;
		magnetParticle.SetActive(false);
	}

	public void PickupItem(PickupType item)
	{
		switch (item)
		{
			case PickupType.Gem:
				// ScoreModifier is 2 during a boost and 1 otherwise, so each gem adds 1 or 2.
				Score += ScoreModifier;
				universalAudio.PlayGem();
				uiManager.UpdateScore(Score);
				break;

			case PickupType.Boost:
				// Set at once here; HamsterController keeps it at 2 while boosted and StopBoost
				// resets it to 1.
				ScoreModifier = 2;
				player.Boost();
				universalAudio.PlayBoost();
				break;

			case PickupType.Magnet:
				StartMagnet();
				universalAudio.PlayMagnet();
				break;
		}
	}

	public void GameOver()
	{
		// Ends the magnet and the blur so that neither carries into the game-over screen or a
		// continued run.
		StopMagnet();
		StopMotionBlur();

		float bestDistance = PlayerPrefs.GetFloat("BestDistance");
		if (DistanceTravelled > bestDistance)
		{
			PlayerPrefs.SetFloat("BestDistance", DistanceTravelled);
		}

		float numGames = PlayerPrefs.GetFloat("TotalGames");
		float totalDistanceTravelled = PlayerPrefs.GetFloat("TotalDistance");

		PlayerPrefs.SetFloat("TotalGames", numGames + 1);
		PlayerPrefs.SetFloat("TotalDistance", totalDistanceTravelled + DistanceTravelled);

		uiManager.GameOver(DistanceTravelled);

		if (GameObject.Find("Music Manager") != null)
			GameObject.Find("Music Manager").GetComponent<MusicManager>().FadeDown();

		// The first game ever only sets the flag. Later games show an ad on one roll in three (0,
		// 1 or 2, with the ad on 0), and only if the ad manager object exists.
		if (PlayerPrefs.GetInt("FirstGame") != 0)
		{
			if (Random.Range(0, 3) == 0)
				if (GameObject.Find("Unity Ad Manager") != null)
					GameObject.Find("Unity Ad Manager").GetComponent<UnityAdManager>().ShowAd();
		}
		else
		{
			PlayerPrefs.SetInt("FirstGame", 1);
		}
	}

	public void BankGems()
	{
		int gems = PlayerPrefs.GetInt("Gems");

		// Moves the run's gems into the saved total and zeroes Score, so a second call adds
		// nothing.
		gems += Score;

		PlayerPrefs.SetInt("Gems", gems);
		Score = 0;
	}
}
