/*
 * Tints every material on this renderer with the saved Model Colour index. It takes the colour
 * list from the Game Manager in play and from the Main Menu Manager otherwise, and the index must
 * lie within that list.
 */
using UnityEngine;

public class ModelCustomiser : MonoBehaviour
{
	void Start()
	{
		int modelColour = PlayerPrefs.GetInt("Model Colour");
		SetColour(modelColour);
	}

	// Update is called once per frame
	void Update()
	{

	}

	void SetColour(int number)
	{
		Color[] modelColours = new Color[9];

		if (GameObject.Find("Game Manager") != null)
		{
			modelColours = GameObject.Find("Game Manager").GetComponent<GameManager>().PossibleModelColours;
		}
		else
		{
			modelColours = GameObject.Find("Main Menu Manager").GetComponent<MainMenuManager>().PossibleModelColours;
		}

		// Renderer.materials gives this object its own material instances, so other objects that
		// share the material keep their colour.
		foreach (Material mat in gameObject.GetComponent<Renderer>().materials)
		{
			mat.SetColor("_MainColor", modelColours[number]);
		}
	}
}
