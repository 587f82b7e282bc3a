/*
 * Plain data for one touch: its position, when its swipe began, and whether it finished.
 */
using UnityEngine;

public class TouchInfo
{
	public Vector2 touchPosition;
	public bool swipeComplete;
	public float timeSwipeStarted;
}
