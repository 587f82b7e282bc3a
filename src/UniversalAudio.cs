/*
 * Plays gameplay sound effects through one AudioSource. PlayOneShot lets overlapping effects play
 * without cutting each other off. Each method rereads MuteEffects on every call and returns early
 * when it is 1, so a change on the options screen applies without reloading. The AudioSource is
 * cached in Start, so this object's Start must run before the first Play call.
 */
using UnityEngine;

public class UniversalAudio : MonoBehaviour 
{
	[SerializeField]
	AudioClip audioGem;
	
	[SerializeField]
	AudioClip audioBoost;
	
	[SerializeField]
	AudioClip audioMagnet;
	
	[SerializeField]
	AudioClip audioCountDown;
	
	[SerializeField]
	AudioClip audioError;
	
	[SerializeField]
	AudioClip audioGoal;

	AudioSource myAudio;

	void Start () 
	{
		myAudio = GetComponent<AudioSource>();
	}

	public void PlayGem()
	{
		if (PlayerPrefs.GetInt("MuteEffects") == 1)
		{
			return;
		}
		
		myAudio.PlayOneShot(audioGem);
	}
	
	public void PlayBoost()
	{
		if (PlayerPrefs.GetInt("MuteEffects") == 1)
		{
			return;
		}
		
		myAudio.PlayOneShot(audioBoost);
	}
	
	public void PlayMagnet()
	{
		if (PlayerPrefs.GetInt("MuteEffects") == 1)
		{
			return;
		}
		
		myAudio.PlayOneShot(audioMagnet);
	}
	
	public void PlayCountDown()
	{
		if (PlayerPrefs.GetInt("MuteEffects") == 1)
		{
			return;
		}
		
		myAudio.PlayOneShot(audioCountDown);
	}
	
	public void PlayError()
	{
		if (PlayerPrefs.GetInt("MuteEffects") == 1)
		{
			return;
		}
		
		myAudio.PlayOneShot(audioError);
	}
	
	public void PlayGoal()
	{
		if (PlayerPrefs.GetInt("MuteEffects") == 1)
		{
			return;
		}
		
		myAudio.PlayOneShot(audioGoal);
	}
}
