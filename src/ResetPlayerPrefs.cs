using UnityEngine;

public class ResetPlayerPrefs : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		PlayerPrefs.DeleteAll();

		print("Done.");
		// Clears saved data and then restarts from the Splash scene.
		Application.LoadLevel("Splash");
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
