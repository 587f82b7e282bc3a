using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class UnityAdManager : MonoBehaviour
{
    [SerializeField]
    private string GameID = "YOUR_GAME_ID";

    void Awake()
    {
        // Another ad manager already kept from an earlier scene means this one is a duplicate.
        if (FindObjectsOfType<UnityAdManager>().Length > 1)
        {
            Destroy(gameObject); //Destroys duplicate adManagers
            return;
        }

        // The second argument turns test mode off.
        Advertisement.Initialize(GameID, false);

        DontDestroyOnLoad(this); // Creating only one ad manager no matter how many scenes are loaded
    }

    public void ShowAd()
    {
        // A stored "NoAds" value of 1 skips plain ads. Rewarded ads do not check this flag.
        if (PlayerPrefs.GetInt("NoAds") == 1)
            return;

        StartCoroutine(ShowAdCoroutine());
    }

    // Show an ad when one becomes available
    private IEnumerator ShowAdCoroutine()
    {
        // Polls once per frame with no timeout, so the coroutine only ends once an ad is ready or
        // this object is destroyed.
        while (!Advertisement.IsReady())
            yield return null;

        Advertisement.Show();
    }


    public void ShowRewardAd()
    {
        Debug.Log(Advertisement.IsReady("rewardedVideo"));
        StartCoroutine(ShowRewardAdCoroutine());
    }

    // Show an ad when one becomes available
    private IEnumerator ShowRewardAdCoroutine()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackHandler;

        while (!Advertisement.IsReady("rewardedVideo"))
            yield return null; //Waiting for the ad to finish loading

        Advertisement.Show("rewardedVideo", options); //Ad is up and ready
    }

    /// <summary>
    /// Only Finished grants a reward. Skipped and Failed give nothing.
    /// </summary>
    void AdCallbackHandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                Debug.Log("Reward failed");
                break;
            case ShowResult.Finished:
                Debug.Log("Reward finished");
                GiveReward();
                break;
        }
    }

    IEnumerator ShowAdWhenReady()
    {
        while (!Advertisement.IsReady())
            yield return null;

        Advertisement.Show();
    }


    /// <summary>
    /// Adds one credit, then tells the current scene: the menu scenes notify MainMenuManager and
    /// the game scene continues play. In any other scene only the credit is kept.
    /// </summary>
    public void GiveReward()
    {
        int credits = PlayerPrefs.GetInt("Credits");
        credits++;
        PlayerPrefs.SetInt("Credits", credits);

        if (SceneManager.GetActiveScene().name == "Main Menu" || SceneManager.GetActiveScene().name == "Customise Model Colour")
            GameObject.Find("Main Menu Manager").GetComponent<MainMenuManager>().RewardFinished();

        else if (SceneManager.GetActiveScene().name == "Game Scene")
            FindObjectOfType<UIManager>().ContinueGame();
    }
}
