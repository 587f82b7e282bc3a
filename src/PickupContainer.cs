/*
 * Destroys itself on Awake unless a roll of 0 to 99 is at most spawnChance; with 50, 51 rolls of
 * 100 keep it.
 */
using UnityEngine;

public class PickupContainer : MonoBehaviour
{

	[SerializeField]
	float spawnChance = 50;

	void Awake()
	{
		if (Random.Range(0, 100) > spawnChance)
			Destroy(this.gameObject);
	}
}
