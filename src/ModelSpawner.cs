/*
 * Adds the saved ship model as a child on Start; PlayerModel 0 loads Ship1.
 */
using UnityEngine;

public class ModelSpawner : MonoBehaviour
{
	void Start()
	{
		SpawnModel();
	}

	void SpawnModel()
	{
		GameObject prefab = Resources.Load("Player Models/Ship" + (PlayerPrefs.GetInt("PlayerModel") + 1)) as GameObject;
		Instantiate(prefab, transform);
	}

}
