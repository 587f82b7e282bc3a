/*
 * Slides a UI panel in from an offset. Start records the resting position, and Reset jumps to that
 * position plus OffsetX/OffsetY and starts Animate. Animate lerps back each frame and eases out.
 */
using UnityEngine;
using System.Collections;

public class PanelAnimator : MonoBehaviour 
{
	Vector3 targetPosition;
	Vector3 startPosition;
	
	public float OffsetY;
	public float OffsetX;
	public float Speed = 1.0f;

	void Start () 
	{
		StopCoroutine("Animate");
		startPosition = GetComponent<RectTransform>().position;
		Reset();
	}
	
	public void Reset()
	{
		targetPosition = startPosition;
		// Only x and y are offset, and z is kept.
		GetComponent<RectTransform>().position = new Vector3(startPosition.x + OffsetX, startPosition.y + OffsetY, startPosition.z);
		Go();
	}

	void Update () 
	{
	
	}
	
	public void Go()
	{
		StartCoroutine("Animate");
	}
	
	IEnumerator Animate()
	{
		// The loop ends once within 5 units of the target, leaving the panel up to that far from
		// its resting spot.
		while (Vector3.Distance(transform.GetComponent<RectTransform>().position, targetPosition) > 5)
        {
			// Using Speed × deltaTime as the lerp fraction covers a fixed share of the remaining
			// gap each frame, so motion slows near the end.
			transform.GetComponent<RectTransform>().position = Vector3.Lerp(transform.GetComponent<RectTransform>().position, targetPosition, Speed * Time.deltaTime);
			yield return null;
		}
	}
}
