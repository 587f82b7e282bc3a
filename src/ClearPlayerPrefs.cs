using UnityEngine;

/// <summary>
/// Wipes all saved data when the scene starts.
/// </summary>
public class ClearPlayerPrefs : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		PlayerPrefs.DeleteAll();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
