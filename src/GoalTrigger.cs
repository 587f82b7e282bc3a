/*
 * Marks the point where the saved best distance is passed: the first time the player enters its
 * trigger, it waits 0.125 seconds and then shows NEW RECORD and plays the goal sound.
 */
using UnityEngine;

public class GoalTrigger : MonoBehaviour
{

	bool scored;

	Transform playerTransform;
	// Use this for initialization
	void Start()
	{
		playerTransform = GameObject.Find("Player").transform;
	}

	void Update()
	{
		float distFromPlayer = Vector3.Distance(transform.position, new Vector3(playerTransform.position.x, transform.position.y, playerTransform.position.z));
		// Destroyed only once the player is past it in z and more than 100 units away, with height
		// ignored.
		if (transform.position.z < playerTransform.position.z && distFromPlayer > 100)
		{
			Destroy(this.gameObject);
		}
	}

	void OnTriggerEnter(Collider other)
	{

		if (other.tag == "Player")
			if (!scored)
			{
				Invoke("ShowMessage", 0.125f);
				scored = true;
			}

	}

	void ShowMessage()
	{
		GameObject.Find("HUD Message").GetComponent<HUDMessage>().ShowMessage("NEW RECORD");
		GameObject.Find("Universal Audio").GetComponent<UniversalAudio>().PlayGoal();
	}
}
