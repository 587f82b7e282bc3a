/*
 * Fills in the game-over score labels and, half a second later, asks the ad manager to show an ad.
 * The current score comes from the GameManager on the object named "Game Manager". The best score
 * and the running totals come from PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour
{
	public Text ScoreLabel;
	public Text BestScoreLabel;
	public Text AverageScoreLabel;

	void Start () 
	{
		ScoreLabel.text = GameObject.Find("Game Manager").GetComponent<GameManager>().Score.ToString();
		
		// TotalGames is read as a float, so the division below is floating-point. For example, 250
		// / 10 gives "25". With 0 games it gives a non-number instead of throwing.
		float totalGames = PlayerPrefs.GetFloat("TotalGames");
		int totalScore = PlayerPrefs.GetInt("TotalScore");
		
		AverageScoreLabel.text = (totalScore / totalGames).ToString();
		
		BestScoreLabel.text = PlayerPrefs.GetInt("HighScore").ToString();
		
		// The ad is shown only if an object named "Unity Ad Manager" exists at that moment.
		Invoke("ShowInterstitial", 0.5f);
	}
	
	void ShowInterstitial()
	{
		if (GameObject.Find("Unity Ad Manager") != null)
			GameObject.Find("Unity Ad Manager").GetComponent<UnityAdManager>().ShowAd();
	}
	
	private void RequestNewInterstitial()
	{
	}
}
