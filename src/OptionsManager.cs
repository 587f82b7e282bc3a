/*
 * Drives the options screen. Each Toggle method flips or cycles one PlayerPrefs value, applies it
 * at once where possible, and rewrites the matching label from PlayerPrefs. The same keys are read
 * by the menu, in-game HUD and audio scripts. Scene changes go through a MainMenuManager on the
 * same object. Labels and quality names are set up only when the active scene is "Options".
 */
using UnityEngine;
using TMPro;
using UnityEngine.Audio;

public class OptionsManager : MonoBehaviour 
{
	public TextMeshProUGUI labelAudio;
	public TextMeshProUGUI labelQuality;
	public TextMeshProUGUI labelControls;
	public TextMeshProUGUI labelSensitivity;
	public TextMeshProUGUI labelMusic;
	public TextMeshProUGUI labelFullScreen;
	public TextMeshProUGUI labelEffects;
	
	string[] qualityNames;

	void Start () 
	{
		if (Application.loadedLevelName == "Options")
		{
			if (PlayerPrefs.GetInt("CustomQuality") == 1)
			{
				// A stored quality level is reapplied only after the player has picked one through
				// ToggleQuality. Otherwise the current level stays.
				QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("QualityLevel"), true);
			}
		
			// ToggleQuality and UpdateQualityLabel index into this array, so it must be filled
			// first.
			qualityNames = QualitySettings.names;
			
			UpdateAudioLabel();
			UpdateMusicLabel();
			UpdateQualityLabel();
			UpdateControlsLabel();
			UpdateSensitivityLabel();
			UpdateFullScreenLabel();
			UpdateEffectsLabel();
		}
	}

	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace))
		{
			GetComponent<MainMenuManager>().GoToScene("Main Menu");
		}
	}
	
	public void ToggleAudio()
	{
		int mute = PlayerPrefs.GetInt("MuteAudio");
		if (mute == 0)
		{
			PlayerPrefs.SetInt("MuteAudio", 1);
			// Pausing the AudioListener silences all sound, the same way MainMenuManager.Start
			// applies the stored value. A missing key reads as 0, so the first press mutes.
			AudioListener.pause = true;
		}
		else
		{
			PlayerPrefs.SetInt("MuteAudio", 0);
			AudioListener.pause = false;
		}
		UpdateAudioLabel();
	}
	
	public void ToggleEffects()
	{
		int mute = PlayerPrefs.GetInt("MuteEffects");
		if (mute == 0)
		{
			// Only the stored flag changes. The sound-playing methods check it on every call.
			PlayerPrefs.SetInt("MuteEffects", 1);
		}
		else
		{
			PlayerPrefs.SetInt("MuteEffects", 0);
		}
		UpdateEffectsLabel();
	}
	
	public void ToggleMusic()
	{
		int mute = PlayerPrefs.GetInt("MuteMusic");
		if (mute == 0)
		{
			PlayerPrefs.SetInt("MuteMusic", 1);
			// Music stops or restarts only if a "Music Manager" object exists, and the flag is
			// saved either way.
			if(GameObject.Find("Music Manager"))
			{
				GameObject.Find("Music Manager").GetComponent<MusicManager>().StopMusic();
			}
		}
		else
		{
			PlayerPrefs.SetInt("MuteMusic", 0);
			if(GameObject.Find("Music Manager"))
			{
				GameObject.Find("Music Manager").GetComponent<MusicManager>().PlayMusic(MusicMode.Menu);
			}
		}
		UpdateMusicLabel();
	}
	
	public void ToggleFullScreen()
	{
		Screen.fullScreen = !Screen.fullScreen;
		Invoke("UpdateFullScreenLabel", 0.25f); // Just need to wait for things to update
	}

	void UpdateAudioLabel()
	{
		if (PlayerPrefs.GetInt("MuteAudio") == 0)
			labelAudio.text = "ON";
		else
			labelAudio.text = "OFF";	
	}
	
	void UpdateEffectsLabel()
	{
		if (PlayerPrefs.GetInt("MuteEffects") == 0)
			labelEffects.text = "ON";
		else
			labelEffects.text = "OFF";		
	}
	
	void UpdateMusicLabel()
	{
		if (PlayerPrefs.GetInt("MuteMusic") == 0)
			labelMusic.text = "ON";
		else
			labelMusic.text = "OFF";
	}
	
	public void ToggleQuality()
	{
		int numOfQualityLevels = qualityNames.Length;
		int currentQuality = QualitySettings.GetQualityLevel();
		currentQuality = currentQuality + 1;
		// Quality cycles through every defined level. With 6 levels, 5 wraps to 0.
		if (currentQuality >= numOfQualityLevels) 
		{ 
			currentQuality = 0; 
		}
		QualitySettings.SetQualityLevel(currentQuality, true);
		// Setting CustomQuality makes Start reapply this level on the next visit.
		PlayerPrefs.SetInt("CustomQuality", 1);
		PlayerPrefs.SetInt("QualityLevel", currentQuality);
		UpdateQualityLabel();
	}
	
	void UpdateQualityLabel()
	{
		labelQuality.text = string.Format("{0}", qualityNames[QualitySettings.GetQualityLevel()].ToUpper());
	}
	
	public void ToggleControls()
	{
		int controlMethod = PlayerPrefs.GetInt("ControlMethod");
		// 0 means touch and any other value means tilt, which UIManager reads back as the
		// ControlMethod enum.
		if (controlMethod == 0)
		{
			PlayerPrefs.SetInt("ControlMethod", 1);
		}
		else
		{
			PlayerPrefs.SetInt("ControlMethod", 0);
		}
		PlayerPrefs.SetInt("ShownInstructions", 0); // So the game can know to show them
		UpdateControlsLabel();
	}
	
	void UpdateControlsLabel()
	{
		if (PlayerPrefs.GetInt("ControlMethod") == 0)
		{
			labelControls.text = "TOUCH";
		}
		else
		{
			labelControls.text = "TILT";
		}
	}
	
	public void SetControlsTouch()
	{
		// These set the control method directly and then return to the main menu.
		PlayerPrefs.SetInt("ControlMethod", 0);
		GetComponent<MainMenuManager>().GoToScene("Main Menu");
	}
	
	public void SetControlsTilt()
	{
		PlayerPrefs.SetInt("ControlMethod", 1);
		GetComponent<MainMenuManager>().GoToScene("Main Menu");

	}


	// Control Sensitivity
	public void ToggleSensitivity()
	{
		int sensitivityMax = 2; // Causes much side to side movement
		int sensitivityMin = -2; // Requires much tilting but is more accurate
		
		int currentSensitivity = PlayerPrefs.GetInt("Sensitivity");
		currentSensitivity++;
		// Values cycle through -2, -1, 0, 1, 2 and then wrap back to -2. A missing key starts at
		// 0.
		if (currentSensitivity > sensitivityMax)
		{
			currentSensitivity = sensitivityMin;
		}
		PlayerPrefs.SetInt("Sensitivity", currentSensitivity);
		UpdateSensitivityLabel();
	}
	
	void UpdateSensitivityLabel()
	{
		// The stored integer is cast to the Sensitivity enum. A value with no matching member
		// prints as its number.
		Sensitivity currentSensitivity = (Sensitivity)PlayerPrefs.GetInt("Sensitivity");
		labelSensitivity.text = string.Format("{0}", currentSensitivity.ToString());
	}

	void UpdateFullScreenLabel()
	{
		// Shows "TRUE" or "FALSE".
		labelFullScreen.text = Screen.fullScreen.ToString().ToUpper();
	}
}
