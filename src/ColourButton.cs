using UnityEngine;

/// <summary>
/// Hides its lock image once its colour index is unlocked; it never shows the lock again.
/// </summary>
public class ColourButton : MonoBehaviour
{
	[SerializeField] private int myNumber;
	[SerializeField] private GameObject imageLock;

	// Use this for initialization
	void Start ()
	{
		SetUp();
	}

	public void SetUp ()
	{
		if (UnlockManager.IsColourUnlocked(myNumber)) {
			imageLock.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
