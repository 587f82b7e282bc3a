/*
 * Raises the AudioSource pitch by Increment after each Play, starting from StartPitch and stopping
 * once it reaches MaxPitch; with the defaults it goes 0.25, 0.35, 0.45.
 */
using UnityEngine;

public class PitchIncreaser : MonoBehaviour
{
	public float StartPitch = 0.25f;
	public float Increment = 0.1f;
	public float MaxPitch = 5;

	void Start()
	{
		GetComponent<UnityEngine.AudioSource>().pitch = StartPitch;
	}

	public void Play()
	{
		GetComponent<UnityEngine.AudioSource>().Play();

		if (GetComponent<UnityEngine.AudioSource>().pitch < MaxPitch)
		{
			GetComponent<UnityEngine.AudioSource>().pitch += Increment;
		}
	}
}
