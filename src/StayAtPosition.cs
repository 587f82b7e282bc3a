/*
 * Moves this object to the Target's position every frame without copying its rotation. Start looks
 * up the target's PlayerController and the scene's Game Manager.
 */
using UnityEngine;

public class StayAtPosition : MonoBehaviour
{
	public Transform Target;
	
	private PlayerController playerController;
	private GameManager gameManager;

	// Use this for initialization
	void Start ()
	{
		playerController = Target.gameObject.GetComponent<PlayerController>();
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.position = Target.position;
		
		Vector3 newForward = Camera.main.transform.forward;
		newForward.y = 0;
		newForward.Normalize();
	}
}
