/*
 * Hides its first child, then 0.1 seconds later spawns one random prefab one unit above itself
 * under its parent; null entries in the array spawn nothing.
 */
using UnityEngine;

public class PickupSpawner : MonoBehaviour
{
	[SerializeField]
	GameObject[] prefabs;

	void Start()
	{
		transform.GetChild(0).gameObject.SetActive(false);

		Invoke("Spawn", 0.1f);

	}

	void Spawn()
	{

		GameObject prefab = prefabs[Random.Range(0, prefabs.Length)];

		if (prefab != null)
		{
			Vector3 pos = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
			Instantiate(prefab, pos, Quaternion.identity, transform.parent);
		}
	}
}
