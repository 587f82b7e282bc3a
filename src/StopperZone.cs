/*
 * The first time a Player-tagged collider enters the trigger, its horizontal and angular velocity
 * are removed and its vertical speed is kept; later entries are ignored.
 */
using UnityEngine;

public class StopperZone : MonoBehaviour
{
	private bool stopped = false;
	
	void OnTriggerEnter(Collider other)
	{
		if (stopped) {
			return;
		}
		
		if (other.tag == "Player") {
			stopped = true;
			Rigidbody rb = other.gameObject.GetComponent<Rigidbody>();
			var newVelocity = new Vector3(0, rb.velocity.y, 0);
			rb.velocity = newVelocity;
			rb.angularVelocity = Vector3.zero;
		}
	}
}
