/*
 * Debug screen that turns moving touches into swipe directions. Each frame, every moving touch's
 * delta is scaled by 0.1, clamped to [-1, 1], and written as a timestamped direction to a label.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestSwipe : MonoBehaviour
{
	public Text LabelInterpretation;
	private float sensitivityX = 0.5f;
	private float sensitivityY = 0.99f;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		HandleTouches();
	}
	
	void HandleTouches ()
	{
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touches.Length; i++) {
				if (Input.touches[i].phase != TouchPhase.Moved) { continue; }

				// Ignores touches with less than 1 pixel of movement on both axes this frame.
				if (Input.touches[i].deltaPosition.x > -1f && Input.touches[i].deltaPosition.x < 1f && Input.touches[i].deltaPosition.y > -1f && Input.touches[i].deltaPosition.y < 1f) {
				    continue;
				}

				// For example, a delta of (12, 3) gives (1 after clamping, 0.3). That y is within
				// ±0.99 and x is above 0.5, so it reads as a swipe right.
				float changeX = Input.touches[i].deltaPosition.x * 0.1f;
				float changeY = Input.touches[i].deltaPosition.y * 0.1f;

				changeX = Mathf.Clamp(changeX, -1f, 1f);
				changeY = Mathf.Clamp(changeY, -1f, 1f);

				// Vertical movement wins only when the scaled y reaches past ±0.99, which needs
				// about 10 pixels; horizontal needs more than 5 pixels.
				if (changeY > sensitivityY * -1 && changeY < sensitivityY) {
					if (changeX < sensitivityX * -1 && changeX < 0) {
						LabelInterpretation.text = System.DateTime.Now + " swipe left";
					} else if (changeX > sensitivityX && changeX > 0) {
						LabelInterpretation.text = System.DateTime.Now + " swipe right";
					}
				} else if (changeY < sensitivityY * -1) {
					LabelInterpretation.text = System.DateTime.Now + " swipe down";
				} else if (changeY > sensitivityY) {
					LabelInterpretation.text = System.DateTime.Now + " swipe up";
				}
			}
		}
	}
}
