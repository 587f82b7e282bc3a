/*
 * Reports a crash to the parent's PlayerController when its trigger touches a chunk.
 */
using UnityEngine;

public class NoseCollider : MonoBehaviour
{

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Chunk")
		{
			transform.parent.gameObject.GetComponent<PlayerController>().Crash();
		}
	}
}
