/*
 * A collectible that reports itself to GameManager when the player touches it, then shrinks away
 * and destroys itself. Only gems react to the magnet: once a gem comes within 15 units while the
 * magnet is on, it latches and keeps sliding toward the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pickup : MonoBehaviour
{
	public PickupType PickupType = PickupType.Gem;

	public float Value = 1;

	GameManager gameManager;
	Transform playerTransform;
	bool magnet = false;

	float magnetDistance = 15;
	float magnetSpeed = 16;

	void Start()
	{

	}

	void Update()
	{
		if (PickupType != PickupType.Gem)
			return;

		if (gameManager == null)
			gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();

		if (gameManager.Magnet)
		{
			if (playerTransform == null)
				playerTransform = GameObject.Find("Player").transform;

			float dist = Vector3.Distance(transform.position, playerTransform.position);

			if (dist < magnetDistance)
				magnet = true;
		}

		if (magnet)
		{
			// At 60 frames per second t is about 0.27, so each frame closes roughly a quarter of
			// the remaining gap.
			transform.position = Vector3.Lerp(transform.position, playerTransform.position, Time.deltaTime * magnetSpeed);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			HandlePickup(other.transform.gameObject);
		}
	}

	void HandlePickup(GameObject other)
	{
		StartCoroutine(Shrink());
	}

	System.Collections.IEnumerator Shrink()
	{
		// Disabled first so that a second trigger contact cannot count the same pickup twice.
		GetComponent<BoxCollider>().enabled = false;


		GameObject.Find("Game Manager").GetComponent<GameManager>().PickupItem(PickupType);

		// Lerping by deltaTime times 10 shrinks the scale a share per frame until it is within
		// 0.25 of zero; the object is then destroyed.
		while (Vector3.Distance(transform.localScale, Vector3.zero) > 0.25f)
		{
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 10);
			yield return null;
		}

		KillMe();

	}

	void KillMe()
	{
		Destroy(this.gameObject);
	}
}

public enum PickupType { Gem, Boost, Magnet };
