/*
 * Mirrors the object on x with even odds at start; Range(0, 2) returns 0 or 1.
 */
using UnityEngine;

public class RandXDirection : MonoBehaviour
{

	void Start ()
	{
		float x = UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;
		transform.localScale = new Vector3(transform.localScale.x * x, transform.localScale.y, transform.localScale.z);
	}
}
