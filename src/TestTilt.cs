/*
 * Debug screen that shows the raw accelerometer vector and the quadrant it maps to each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestTilt : MonoBehaviour
{
	public Text LabelVector;
	public Text LabelInterpretation;
	
	private MoveDirection tiltDirection = MoveDirection.None;
	
    void Update () {
		LabelVector.text = Input.acceleration.ToString();
		LabelInterpretation.text = GetTiltDirection().ToString();
	}

	MoveDirection GetTiltDirection ()
	{
		// With y positive, negative x gives West and positive x gives North. With y negative,
		// negative x gives South and positive x gives East. Zero on either axis gives None.
		Vector3 v = Input.acceleration;
		
		if (v.y > 0f) {
			if (v.x < 0f) {
				return MoveDirection.West;
			} else if (v.x > 0f) {
				return MoveDirection.North;
			}
		} else if (v.y < 0f) {
			if (v.x < 0f) {
				return MoveDirection.South;
			} else if (v.x > 0f) {
				return MoveDirection.East;
			}
		}

		return MoveDirection.None;
	}
}
