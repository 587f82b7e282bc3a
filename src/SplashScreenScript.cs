/*
 * Waits WaitTime seconds, then loads a random ad scene, unless the player has bought NoAds or has
 * not yet chosen an input method.
 */
using UnityEngine;

public class SplashScreenScript : MonoBehaviour 
{
	public string[] AdScenes;
	public string SkipScene = "Main Menu";
	public int WaitTime = 6;
	
	void Start () 
	{
		Invoke("NextScene", WaitTime);
	}

	public void NextScene()
	{
		// The pick happens before the NoAds check, so AdScenes must be non-empty even when ads are
		// off.
		string scene = AdScenes[Random.Range(0, AdScenes.Length)];
		if (PlayerPrefs.GetInt("NoAds") == 1)
		{
			scene = SkipScene;
		}
		// The input-method screen takes priority over both. The flag is set so it appears only
		// once.
		if (PlayerPrefs.GetInt("SetControlMethod") == 0) 
		{
			scene = "Pick Input Method";
			PlayerPrefs.SetInt("SetControlMethod", 1);
		}
		Application.LoadLevel(scene);
	}
}
