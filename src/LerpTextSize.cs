/*
 * Gives a UI Text a pulse each time SetText runs. The font grows toward Magnification times its
 * original size, then shrinks back, one lerp step per frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LerpTextSize : MonoBehaviour 
{
	public float Magnification = 2.0f;
	public float Speed = 10.0f;
	
	private int startTextSize;
	private int endTextSize;
	private Text myText;

	void Start () 
	{
		myText = GetComponent<Text>();
		startTextSize = myText.fontSize;
		// The target size is truncated to an int. For example, 40 × 2.0 gives 80, and 15 × 1.5
		// gives 22.
		endTextSize = (int)(startTextSize * Magnification);
	}
		
	public void SetText(string text)
	{
		myText.text = text;
		StartCoroutine("LerpTextOut");
	}
	
	IEnumerator LerpTextOut()
	{
		// Growth stops once the size is within 10 points of the target, so it never reaches
		// endTextSize exactly.
		while (endTextSize - myText.fontSize > 10)
		{
			// Rounding up guarantees progress even on small steps. At 40 → 80 with a fraction of
			// 0.16, the size becomes 46.4, which rounds to 47.
			myText.fontSize = Mathf.CeilToInt(Mathf.Lerp(myText.fontSize, endTextSize, Time.deltaTime * Speed));
			yield return null;
		}
		StartCoroutine("LerpTextIn");
	}
	
	IEnumerator LerpTextIn()
	{
		// Shrinking stops once the size is at most 10 above the start, and the size is left there.
		// Casting to int truncates, which always moves the size downward.
		while (myText.fontSize - startTextSize > 10)
		{
			myText.fontSize = (int)Mathf.Lerp(myText.fontSize, startTextSize, Time.deltaTime * Speed);
			yield return null;
		}
	}
}
