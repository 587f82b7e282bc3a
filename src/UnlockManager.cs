/*
 * Keeps gems and unlocks in PlayerPrefs under "Gems", "ModelUnlocked"+n and "ColourUnlocked"+n.
 * Static helpers report costs, names, affordability and unlock state, and carry out unlocks; other
 * scripts such as ColourButton call them. On the colour customisation screen, the instance steps
 * through possibleColours and either selects the shown colour or buys it with gems.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UnlockManager : MonoBehaviour
{
	[SerializeField] private Color[] possibleColours;
	[SerializeField] private Image imageHamsterBall;
	
	[SerializeField] private TextMeshProUGUI labelSelect;
	[SerializeField] private TextMeshProUGUI labelGemCost;

	/// <summary>
	/// Index into possibleColours; NextColour and PreviousColour wrap it around at both ends.
	/// </summary>
	private int currentSelectedColour;
	
	private MainMenuManager mainMenuManager;

	void Start ()
	{
		// mainMenuManager is only set in this scene, and SelectColourClicked depends on it.
		if (Application.loadedLevelName == "Customise Model Colour") {
			currentSelectedColour = PlayerPrefs.GetInt("Model Colour");
			mainMenuManager = GetComponent<MainMenuManager>();
			mainMenuManager.UpdateTotalGems();
		}
	}

	void Update ()
	{
	
	}

	private void UpdateColour ()
	{
		imageHamsterBall.color = possibleColours[currentSelectedColour];

		var isUnlocked = IsColourUnlocked(currentSelectedColour);
		
		// The gem cost is shown only for locked colours, and the button reads UNLOCK instead of
		// SELECT.
		if (!isUnlocked) {
			labelGemCost.gameObject.SetActive(true);
			labelGemCost.text = GetColourCost(currentSelectedColour).ToString();
		} else {
			labelGemCost.gameObject.SetActive(false);
		}

		labelSelect.text = (isUnlocked ? "SELECT" : "UNLOCK");
	}

	public void NextColour ()
	{
		currentSelectedColour++;
		
		// For example, with 5 colours, Next from index 4 goes to 0 and Previous from 0 goes to 4.
		if (currentSelectedColour >= possibleColours.Length) {
			currentSelectedColour = 0;
		}
		
		UpdateColour();
	}
	
	public void PreviousColour ()
	{
		currentSelectedColour--;
		
		if (currentSelectedColour < 0) {
			currentSelectedColour = possibleColours.Length - 1;
		}
		
		UpdateColour();
	}

	public void SelectColourClicked (int desiredColour)
	{
		bool isModelUnlocked = IsColourUnlocked(desiredColour);
		
		if (isModelUnlocked) {
			PlayerPrefs.SetInt("Model Colour", desiredColour);
			mainMenuManager.GoToScene("Main Menu");
		} else {
			if (CanAffordColour(desiredColour)) {
				// Buying does not select the colour; a second click on the now-unlocked colour
				// saves it and leaves the screen.
				UnlockColour(desiredColour);
				mainMenuManager.UpdateTotalGems();
				mainMenuManager.PlayAudioUnlock();
				
				// Every ColourButton rechecks its lock so that the icon for the new unlock is
				// hidden.
				ColourButton[] colourButtons = FindObjectsOfType<ColourButton>();
				for (int i = 0; i < colourButtons.Length; i++) {
					colourButtons[i].SetUp();
				}
			} else {
				mainMenuManager.PlayAudioError();
			}
		}
	}
	
	public static int GetPlayerModelCost (int number)
	{
		// Cost is flat whatever the number: 250 for a model and 100 for a colour.
		return 250;
	}
	
	public static int GetColourCost (int number)
	{
		return 100;
	}

	public static string GetPlayerModelName (int number)
	{
		string name;
		
		switch (number) {
			case 0:
				name = "Hammy";
				break;
			case 1:
				name = "Sooty";
				break;
			case 2:
				name = "Panda";
				break;
			case 3:
				name = "Carrot";
				break;
			case 4:
				name = "Dusty";
				break;
			case 5:
				name = "Coco";
				break;
			case 6:
				name = "Pinky";
				break;
			case 7:
				name = "Crimson";
				break;
			case 8:
				name = "Patchwork";
				break;
			case 9:
				name = "Poly";
				break;
			case 10:
				name = "Tiny";
				break;
			default:
				// Numbers with no name come back as their digits, for example 12 gives "12".
				name = "" + number;
				break;
		}
	
		return name;
	}

	public static bool CanAffordModel (int number)
	{
		return PlayerPrefs.GetInt("Gems") >= GetPlayerModelCost(number);
	}
	
	public static bool CanAffordColour (int number)
	{
		return PlayerPrefs.GetInt("Gems") >= GetColourCost(number);
	}

	public static bool IsModelUnlocked (int number)
	{
		// Index 0 is always unlocked without a stored flag.
		if (number == 0) {
			return true;
		}
		return PlayerPrefs.GetInt("ModelUnlocked" + number) == 1 ? true : false;
	}
	
	public static bool IsColourUnlocked (int number)
	{
		if (number == 0) {
			return true;
		}
		return PlayerPrefs.GetInt("ColourUnlocked" + number) == 1 ? true : false;
	}
	
	public static void UnlockModel (int number)
	{
		int currentGems = PlayerPrefs.GetInt("Gems");
		// Takes the cost from the gem total with a floor of 0; callers check CanAffordModel first.
		// For example, 300 gems leaves 50.
		currentGems -= GetPlayerModelCost(number);
		if (currentGems < 0) {
			currentGems = 0;
		}

		PlayerPrefs.SetInt("Gems", currentGems);
		PlayerPrefs.SetInt("ModelUnlocked"+number, 1);
	}
	
	public static void UnlockColour (int number)
	{
		int currentGems = PlayerPrefs.GetInt("Gems");
		// For example, 130 gems minus a colour cost of 100 leaves 30, and then the colour's flag
		// is set to 1.
		currentGems -= GetColourCost(number);
		if (currentGems < 0) {
			currentGems = 0;
		}

		PlayerPrefs.SetInt("Gems", currentGems);
		PlayerPrefs.SetInt("ColourUnlocked"+number, 1);
	}
}
