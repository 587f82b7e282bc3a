/*
 * Backs a splash ad page. OpenAd opens the store link chosen by the static ActiveStore and then
 * loads NextSceneName. Both static fields are shared by every instance and survive scene loads.
 */
using UnityEngine;

public class SplashAd : MonoBehaviour 
{
	public string GoogleURL;
	public string AmazonURL;
	public string IOSURL;
	public static string NextSceneName = "Main Menu";
	
	public static Store ActiveStore;

	void Start () 
	{
	
	}

	void Update () 
	{
	
	}
	
	public void NextScene()
	{
		Application.LoadLevel(NextSceneName);
	}
	
	public void OpenAd()
	{
		switch(ActiveStore)
		{
			case Store.Google:
				Application.OpenURL(GoogleURL);
				break;
				
			case Store.Amazon:
				Application.OpenURL(AmazonURL);
				break;
				
			case Store.IOS:
				Application.OpenURL(IOSURL);
				break;
				
			// Any store value not listed uses the iOS link.
			default:
				Application.OpenURL(IOSURL);
				break;
		}
		
		// The next scene loads right after the link opens, whichever store was used.
		NextScene();
	}
}
