/*
 * Loads the chosen player model from Resources as a child on Start, and ResetRotation puts back
 * the local rotation it had at Start.
 */
using UnityEngine;

public class HamsterAnimator : MonoBehaviour
{
	public Vector3 MinPosition;
	public Vector3 MaxPosition;

	public float Speed = 5;

	bool min = true;

	Vector3 desiredPosition;

	PlayerController playerController;
	GameManager gameManager;

	float desiredX;

	Quaternion startRotation;

	void Start()
	{
		startRotation = transform.localRotation;

		desiredPosition = MinPosition;
		desiredX = MinPosition.x;

		playerController = GameObject.Find("Player").GetComponent<PlayerController>();
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();

		SpawnModel();
	}

	void Update()
	{
	}

	void SpawnModel()
	{
		// The path adds one to the saved index, so PlayerModel 0 loads Hammy1.
		GameObject prefab = Resources.Load("Player Models/Hammy" + (PlayerPrefs.GetInt("PlayerModel") + 1)) as GameObject;
		Instantiate(prefab, transform);
	}

	public void ResetRotation()
	{
		transform.localRotation = startRotation;
	}

}
