/*
 * Shows a short on-screen message that expands through the Animator and hides itself 1.5 seconds
 * after the most recent call to ShowMessage.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(Animator))]
public class HUDMessage : MonoBehaviour 
{
	TextMeshProUGUI label;
	Animator animator;
	
	System.DateTime lastMessage = System.DateTime.Now;
	
	void Start () 
	{
		// This needs a TextMeshProUGUI on the same object. Only the Animator is enforced by the
		// attribute.
		label = GetComponent<TextMeshProUGUI>();
		animator = GetComponent<Animator>();
		label.enabled = false;
	}

	void Update () {
	
	}
	
	public void ShowMessage(string message)
	{
		// Cancelling the pending hide keeps an earlier timer from cutting off a new message. Shown
		// at 0 s and again at 1 s, the text hides at 2.5 s, not 1.5 s.
		CancelInvoke("HideMessage");
		label.text = message;
		animator.SetTrigger("Expand");
		label.enabled = true;
		lastMessage = System.DateTime.Now;
		Invoke("HideMessage", 1.5f);
	}
	
	public void HideMessage()
	{
		label.enabled = false;
	}
}
