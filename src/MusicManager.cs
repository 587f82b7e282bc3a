/*
 * Plays looping background music from a single object that persists across scene loads. Awake
 * destroys a second copy when one already exists. Start records the AudioSource's set volume and
 * drops playback to a quarter of it. PlayMusic switches between a random game track and the menu
 * track. FadeUp and FadeDown move the volume between those two levels over time. FixedUpdate
 * restarts the current mode whenever a clip ends, so game mode picks a fresh random track each
 * time.
 */
using UnityEngine;
using System.Collections;

public class MusicManager : MonoBehaviour
{
	[SerializeField] private AudioClip[] musicGame;
	[SerializeField] private AudioClip musicMenu;
	
	private AudioSource myAudio;
	private float startVolume;
	private float downVolume;
	/// <summary>
	/// Fraction of the starting volume used as the quiet level; for example, a start volume of 0.8
	/// gives a down volume of 0.2.
	/// </summary>
	private float downLevel = 0.25f;
	
	private MusicMode currentMode = MusicMode.Unset;
	
	[SerializeField] private int numTunes = 4;
	
	void Awake ()
	{
		GameObject[] music = GameObject.FindGameObjectsWithTag("MusicManager");
		if (music.Length > 1) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void Start ()
	{
		myAudio = GetComponent<AudioSource>();
		startVolume = myAudio.volume;
		downVolume = startVolume * downLevel;

		myAudio.volume = downVolume;
	}
	
	void FixedUpdate ()
	{
		// Clearing currentMode first lets PlayMusic get past its same-mode check, so the mode that
		// just ended plays again.
		if (!myAudio.isPlaying && currentMode != MusicMode.Unset) {
			MusicMode playMode = currentMode;
			currentMode = MusicMode.Unset;
			PlayMusic(playMode);
		}
	}
	
	public void PlayMusic (MusicMode mode)
	{
		if (mode == currentMode) {
			return;
		}

		// This returns before currentMode is set, so a muted request leaves the old mode in place
		// and FixedUpdate does not retry it.
		if (PlayerPrefs.GetInt("MuteMusic") == 1) {
			return;
		}
			
		switch (mode) {
		case MusicMode.Game:
			myAudio.Stop();

			myAudio.clip = musicGame[Random.Range(0, musicGame.Length)];
			
			myAudio.Play();
			break;
			
		case MusicMode.Menu:
			myAudio.Stop();
			myAudio.clip = musicMenu;
			myAudio.Play();
			FadeUp();
			break;
		}
		
		currentMode = mode;
	}
	
	public void StopMusic ()
	{
		myAudio.Stop();
	}
	
	public void FadeUp ()
	{
		// Stops any fade still running, up or down, so fades never overlap.
		StopAllCoroutines();
		StartCoroutine(DoFadeUp());
	}
	
	private IEnumerator DoFadeUp ()
	{
		// Volume rises by deltaTime each frame, so about one unit of volume per second; the check
		// below removes any overshoot from the last step.
		while (myAudio.volume < startVolume) {
			myAudio.volume += Time.deltaTime;
			yield return null;
		}
		
		if (myAudio.volume > startVolume) {
			myAudio.volume = startVolume;
		}
	}

	
	public void FadeDown ()
	{
		StopAllCoroutines();
		StartCoroutine(DoFadeDown());
	}
	
	private IEnumerator DoFadeDown ()
	{
		while (myAudio.volume > downVolume) {
			myAudio.volume -= Time.deltaTime;
			yield return null;
		}
		
		if (myAudio.volume < downVolume) {
			myAudio.volume = downVolume;
		}
	}
}
