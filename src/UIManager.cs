/*
 * Runs the in-game HUD. Start fades in game music, finds the GameManager, PlayerController and
 * UniversalAudio by object name, hides touch controls for tilt, and shows first-run instructions.
 * Update routes Escape or Back to pause or quit. Pausing, game over and continuing switch panels,
 * the selected button and the cursor lock. Leaving banks gems and fades out once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using TMPro;

public class UIManager : MonoBehaviour 
{
	public GameObject PausePanel;
	public GameObject GameOverPanel;
	
	[SerializeField]
	private Transform healthBar;
	
	[SerializeField]
	private TextMeshProUGUI labelScore;
	
	[SerializeField]
	private TextMeshProUGUI labelDistance;
	
	[SerializeField]
	private TextMeshProUGUI labelFPS;
	
	[SerializeField]
	private HUDMessage hudMessage;
	
	[SerializeField] 
	private TextMeshProUGUI labelGameOverDistanceCurrent;
	
	[SerializeField] 
	private TextMeshProUGUI labelGameOverDistanceBest;
	
	[SerializeField] 
	private TextMeshProUGUI labelGameOverDistanceAverage;
	
	[SerializeField] 
	private TextMeshProUGUI labelGameOverGems;

	[SerializeField]
	private GameObject gameOverFirstButton;
	
	[SerializeField]
	private GameObject pauseFirstButton;
	
	public GameObject[] UIElements;
	public GameObject[] ControlElements;
	
	[SerializeField]
	private GameObject panelControls;
	
	GameManager gameManager;
	PlayerController playerController;
	UniversalAudio universalAudio;
	float dTime;
	bool transitioning = false;
	bool uiOn = true;

	void Start () 
	{
		if(GameObject.Find("Music Manager"))
		{
			GameObject.Find("Music Manager").GetComponent<MusicManager>().PlayMusic(MusicMode.Game);
			GameObject.Find("Music Manager").GetComponent<MusicManager>().FadeUp();
		}
		
		// The objects "Game Manager", "Player" and "Universal Audio" must exist by these names, or
		// Start fails.
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		playerController = GameObject.Find("Player").GetComponent<PlayerController>();
		universalAudio = GameObject.Find("Universal Audio").GetComponent<UniversalAudio>();
		
		if (PlayerPrefs.GetInt("ControlMethod") == 1)
			HideControls();

		// ShownInstructions returns to 0 when the options screen changes the control method, so
		// the instructions show once per method change.
		if (PlayerPrefs.GetInt("ShownInstructions") == 0)
		{
			PlayerPrefs.SetInt("ShownInstructions", 1);
			int controlMethod = PlayerPrefs.GetInt("ControlMethod");		
			ControlMethod currentControlMethod = (ControlMethod)controlMethod;
			
			if (currentControlMethod == ControlMethod.Touch)
			{
				panelControls.SetActive(true);
			}
			else
			{
				GameObject.Find("HUD Message").GetComponent<HUDMessage>().ShowMessage("TAP TO JUMP");
			}
		}
	}
	
	public void UpdateScore(int score) 
	{
		// Pads to three digits, so 7 shows as "007".
		labelScore.text = string.Format("{0:000}", score);
	}
	
	void FixedUpdate() 
	{
		// Distance shows one decimal place, so 12.34 becomes "012.3".
		labelDistance.text = string.Format("{0:000.0}", gameManager.DistanceTravelled);
	}
	
	void HideControls() 
	{
		foreach (GameObject g in ControlElements)
		{
			g.SetActive(false);
		}
	}

	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace))
		{
			// Back pauses or resumes while alive and leaves for the menu after death.
			if (!playerController.Dead)
			{
				TogglePause();
			}
			else 
			{
				Quit();
			}
		}
	}
	
	public void ToggleUI()
	{
		uiOn = !uiOn;
		foreach (GameObject g in UIElements)
		{
			g.SetActive(uiOn);
		}
	}
	
	public void TogglePause()
	{		
		// Pausing is blocked after death and while the GameManager countdown is still above zero.
		if (playerController.Dead || gameManager.CountDown > 0) 
		{
			return;
		}

		if (gameManager.Paused) 
		{
			gameManager.Paused = false;
			// On resume the player speed is restored and a fresh countdown begins before play
			// continues.
			playerController.IncreaseSpeed();
			PausePanel.SetActive(false);
			gameManager.ResetCountdown();
			LockCursor();
			if(GameObject.Find("Music Manager"))
			{
				FindObjectOfType<MusicManager>().FadeUp();
			}
		}
		else 
		{
			playerController.Stop();
			gameManager.Paused = true;
			PausePanel.SetActive(true);
			// Selecting a button lets a keyboard or controller navigate the pause panel.
			EventSystem.current.SetSelectedGameObject(pauseFirstButton);
			UnlockCursor();
			if(GameObject.Find("Music Manager"))
			{
				GameObject.Find("Music Manager").GetComponent<MusicManager>().FadeDown();
			}
		}
	}
	
	public void ShowMessage(string message)
	{
		hudMessage.ShowMessage(message);
	}
	
	public void GameOver(float distance) 
	{	
		GameOverPanel.SetActive(true);
		EventSystem.current.SetSelectedGameObject(gameOverFirstButton);
		
		// Distances print as four-digit numbers, so 87.6 shows "0088".
		labelGameOverDistanceCurrent.text = string.Format("DISTANCE: {0:0000}", distance);
		
		labelGameOverDistanceBest.text = string.Format("BEST: {0:0000}", PlayerPrefs.GetFloat("BestDistance"));
		
		float totalGames = PlayerPrefs.GetFloat("TotalGames");
		float totalDistance = PlayerPrefs.GetFloat("TotalDistance");
		// Both values are floats, so zero recorded games gives a non-number rather than an
		// exception.
		float averageDistance = totalDistance / totalGames;

		labelGameOverDistanceAverage.text = string.Format("AVERAGE: {0:0000}", averageDistance);
		
		labelGameOverGems.text = string.Format("{0:0000}", gameManager.Score);
		
		UnlockCursor();
	}
	
	public void ContinueClicked()
	{
		FindObjectOfType<UnityAdManager>().ShowRewardAd();
	}

	public void ContinueGame()
	{
		// GameManager decides whether continuing is allowed. A refusal only plays the error sound.
		if (gameManager.ContinueGame())
		{
	        GameOverPanel.SetActive(false);
	        UpdateScore(gameManager.Score);
	        LockCursor();
		}
		else	
		{
			if (PlayerPrefs.GetInt("MuteEffects") == 0)
			{
				universalAudio.PlayError();
			}
		}
	}
	
	public void LockCursor()
	{
		Cursor.visible = false;
		Screen.lockCursor = true;
	}
	
	public void UnlockCursor()
	{
		Cursor.visible = true;
		Screen.lockCursor = false;
	}
	
	public void ReTry() 
	{
		gameManager.BankGems();
		ChangeScene("Game Scene");
	}

	public void Quit() 
	{
		// Normal time scale is restored before leaving, so the menu does not inherit a changed
		// value.
		Time.timeScale = 1.0f;
		
		gameManager.BankGems();
		ChangeScene("Main Menu");
	}
	
	void ChangeScene(string name)
	{
		// The flag is never cleared because the scene is replaced. It blocks a second click from
		// starting another fade and load.
		if (transitioning == true)
		{
			return;
		}
		transitioning = true;
		StartCoroutine(GoToScene(name,0.75f));
	}

	IEnumerator GoToScene(string sceneName, float delayTime) 
	{
		// A CameraFade on the main camera is required. The 0.75 s wait covers the fade.
		Camera.main.GetComponent<CameraFade>().FadeOut();
		yield return new WaitForSeconds(delayTime);
		Application.LoadLevel(sceneName);
	}
	
	public void RemoveAds()
	{
		GameObject.Find("Store Manager").GetComponent<StoreManager>().RemoveAds();
	}
}
