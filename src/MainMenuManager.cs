/*
 * Runs the main menu and other menu scenes. On start it applies the stored master mute and starts
 * menu music. On "Main Menu" it also shows the saved ship model and the gem total. NextModel and
 * PreviousModel cycle an index from 0 to maxModelNumber inclusive. SelectClicked either starts the
 * game with that model, unlocks it with gems through UnlockManager, or offers a reward ad, and
 * RewardFinished adds 25 gems. Scene changes fade the main camera out first. Settings live in
 * PlayerPrefs keys shared with the options and in-game scripts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using TMPro;

public class MainMenuManager : MonoBehaviour 
{
	[SerializeField]
	private Image imagePlayerModel;
	
	[SerializeField]
	private TextMeshProUGUI labelPlayerModel;
	
	[SerializeField]
	private TextMeshProUGUI labelSelect;
	
	[SerializeField]
	private TextMeshProUGUI labelTotalGems;
	
	[SerializeField]
	private TextMeshProUGUI labelGemCost;
	
	[SerializeField]
	private AudioClip audioError;
	
	[SerializeField]
	private AudioClip audioUnlock;
	
	[SerializeField]
	private AudioClip audioBeep;
	
	[SerializeField]
	private AudioMixer audioMixerMusic;
	
	[SerializeField]
	private Transform modelContainer;
	
	public Color[] PossibleModelColours;
	
	[SerializeField]
	private GameObject iconMovie;
	
	[SerializeField]
	private int maxModelNumber = 2;
	/// <summary>
	/// This is a 0-based index. Resources paths add 1 to it.
	/// </summary>
	int currentSelectedModel = 0;
	
	void Start () 
	{
		// Mute audio?
		if (PlayerPrefs.GetInt("MuteAudio") == 1)
		{
			// Only a stored value of 1 pauses all audio. A missing key reads as 0 and unpauses.
			AudioListener.pause = true;
		}
		else
		{
			AudioListener.pause = false;
		}
		
		// Play Music?
		if(GameObject.Find("Music Manager"))
		{
			GameObject.Find("Music Manager").GetComponent<MusicManager>().PlayMusic(MusicMode.Menu);
		}
		
		// Show player model if on main menu
		if (Application.loadedLevelName == "Main Menu")
		{
			// The model widgets are only set up on "Main Menu". This component also runs on other
			// menu scenes, where those references may be empty.
			currentSelectedModel = PlayerPrefs.GetInt("PlayerModel");
			UpdatePlayerModel();
			UpdateTotalGems();
		}
	}

	void Update () 
	{
		// Escape or Back quits from the main menu and returns to it from any other scene.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (Application.loadedLevelName == "Main Menu")
			{
				Application.Quit();
			}
			else
			{
				GoToScene("Main Menu");
			}
		}
	}
	
	// Shows the correct model and name on the model select screen
	void UpdatePlayerModel()
	{
		iconMovie.SetActive(false);
		labelPlayerModel.text = UnlockManager.GetPlayerModelName(currentSelectedModel).ToUpper();
		
		// The container is expected to hold the previously shown model as its first child. Destroy
		// takes effect at the end of the frame.
		Transform oldModel = modelContainer.GetChild(0);
		if (oldModel != null)
		{
			Destroy(oldModel.gameObject);
		}
		
		// Index 0 loads "Player Models/Ship1". The prefab must sit under a Resources folder.
		GameObject modelPrefab = Resources.Load("Player Models/Ship" + (currentSelectedModel + 1).ToString()) as GameObject;
		GameObject model = Instantiate(modelPrefab, modelContainer);
		model.transform.localPosition = new Vector3(0,0,-0.25f);
		
		
		// Removes every XWeaponTrail component in the scene, not just the new model's, and leaves
		// their GameObjects in place.
		XftWeapon.XWeaponTrail[] weapons = FindObjectsOfType<XftWeapon.XWeaponTrail>();
		for (int i = 0; i < weapons.Length; i++)
		{
			Destroy(weapons[i]);
		}
		
		// Play or unlock?
		bool unlocked = UnlockManager.IsModelUnlocked(currentSelectedModel);
		labelSelect.text = unlocked ? "START" : "UNLOCK";
		// Is it locked and they can't afford it?
		if (!unlocked)
		{
			labelGemCost.gameObject.SetActive(true);
			labelGemCost.text = UnlockManager.GetPlayerModelCost(currentSelectedModel).ToString();
			// When the player cannot afford the model, the select text is blanked and the movie
			// icon is shown. SelectClicked then routes to a reward ad.
			if (UnlockManager.CanAffordModel(currentSelectedModel) == false)
			{
				labelSelect.text = string.Empty;
				iconMovie.SetActive(true);
			}
		}
		else
		{
			labelGemCost.gameObject.SetActive(false);
		}
	}
	
	public void NextModel()
	{
		currentSelectedModel++;
		// With the default maxModelNumber of 2, the index wraps 2 → 0. PreviousModel wraps 0 → 2.
		if (currentSelectedModel > maxModelNumber)
		{
			currentSelectedModel = 0;
		}
		UpdatePlayerModel();
		
		if (PlayerPrefs.GetInt("MuteEffects") == 0)
		{
			PlayAudioBeep();
		}
	}
	
	public void PreviousModel()
	{
		currentSelectedModel--;
		if (currentSelectedModel < 0)
		{
			currentSelectedModel = maxModelNumber;
		}
		UpdatePlayerModel();
		
		if (PlayerPrefs.GetInt("MuteEffects") == 0)
		{
			PlayAudioBeep();
		}
	}
	
	// Play or unlock the currently shown model
	public void SelectClicked()
	{
		bool unlocked = UnlockManager.IsModelUnlocked(currentSelectedModel);
		if (unlocked)
		{
			// The chosen index is saved before loading the game scene.
			PlayerPrefs.SetInt("PlayerModel", currentSelectedModel);
			GoToScene("Game Scene");
		}
		else
		{
			if(UnlockManager.CanAffordModel(currentSelectedModel))
			{
				UnlockManager.UnlockModel(currentSelectedModel);
				UpdatePlayerModel();
				UpdateTotalGems();
				PlayAudioUnlock();
			}
			else
			{
				ShowRewardAd();
			}
		}
	}
	
	// Shows a reward ad
	public void ShowRewardAd()
	{
		FindObjectOfType<UnityAdManager>().ShowRewardAd();
	}
	
	// Update the visuals for current banked gems
	public void UpdateTotalGems() 
	{
		// Pads to four digits, so 25 shows as "0025". Larger totals show all their digits.
		labelTotalGems.text = string.Format("{0:0000}",PlayerPrefs.GetInt("Gems"));
	}

	// Change scenes via the camera fader
	public void GoToScene(string scene) 
	{
		StartCoroutine(DoGoToScene(scene, 0.5f));
	}

	IEnumerator DoGoToScene(string sceneName, float delayTime) 
	{
		// Requires a CameraFade on the main camera. The 0.5 s wait lets the fade finish before the
		// load.
		Camera.main.GetComponent<CameraFade>().FadeOut();
		yield return new WaitForSeconds(delayTime);
		Application.LoadLevel(sceneName);
	}
	
	// When a reward ad is finished, call this
	public void RewardFinished()
	{
		int value = PlayerPrefs.GetInt("Gems");
		// Each finished reward ad adds 25 gems, so 10 becomes 35.
		value = value + 25;
		PlayerPrefs.SetInt("Gems", value);
		UpdateTotalGems();
		if (SceneManager.GetActiveScene().name == "Main Menu")
		{
			// The model display is refreshed so an unlock that has just become affordable shows
			// START.
			UpdatePlayerModel();
		}
	}
	
	public void RemoveAds()
	{
		GameObject.Find("Store Manager").GetComponent<StoreManager>().RemoveAds();
	}
	
	public void RestoreAds()
	{
		GameObject.Find("Store Manager").GetComponent<StoreManager>().RestoreAds();
	}


	public void QuitGame() 
	{
		Application.Quit();
	}

	public void PlayAudioUnlock()
	{
		if (PlayerPrefs.GetInt("MuteEffects") == 0)
		{
			// Each PlayAudio method needs an AudioSource on this object and stays silent while
			// MuteEffects is non-zero.
			GetComponent<AudioSource>().PlayOneShot(audioUnlock);
		}
	}
	
	public void PlayAudioError()
	{
		if (PlayerPrefs.GetInt("MuteEffects") == 0)
		{
			GetComponent<AudioSource>().PlayOneShot(audioError);
		}
	}
	
	public void PlayAudioBeep()
	{
		if (PlayerPrefs.GetInt("MuteEffects") == 0)
		{
			GetComponent<AudioSource>().PlayOneShot(audioBeep);
		}
	}
}
