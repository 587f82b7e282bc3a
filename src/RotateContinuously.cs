/*
 * Spins the object at a steady rate around one axis that can be set.
 */
using UnityEngine;

public class RotateContinuously : MonoBehaviour
{
	public float RotationsPerMinute = 10f;
	public RotationAxis Axis = RotationAxis.Y;

	// Update is called once per frame
	void Update ()
	{
		// 360/60 gives 6 degrees per second for each rotation per minute, so 10 rpm turns 60° per
		// second; any axis value other than X, Y or Z does nothing.
		float rotAmount = 360f / 60f * RotationsPerMinute * Time.deltaTime;

		if (Axis == RotationAxis.X) {
			transform.Rotate(rotAmount, 0f, 0f);
		} else if (Axis == RotationAxis.Y) {
			transform.Rotate(0f, rotAmount, 0f);
		} else if (Axis == RotationAxis.Z) {
			transform.Rotate(0f, 0f, rotAmount);
		}
	}
}
