using UnityEngine;
using UnityEngine.UI;

public class RandomImageColour : MonoBehaviour
{
	public Color[] PossibleColours;
	
	// Use this for initialization
	void Start ()
	{
		NewColour();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void NewColour () {
		// Picks a random colour; the array must not be empty.
		GetComponent<Image>().color = PossibleColours[Random.Range(0, PossibleColours.Length)];
	}
}
