/*
 * Sets up in-app purchases for a store object that persists across scenes. Start registers each
 * product id, subscribes to the billing events and loads the store. Successful setup then requests
 * product details. A successful purchase goes to HandleCompletedPurchase, which only acts on the
 * remove-ads product: it saves a NoAds flag and hides the buttons for it. The event handlers are
 * static, so they do not depend on a particular instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour
{
	public bool BillingLive = false;
	public string[] PurchaseSKUs;
	
	private Text debugLabel;
	public static GoogleMobileAdBanner TopBanner;

	void Start ()
	{
		DontDestroyOnLoad(gameObject);
		
		for (int i = 0; i < PurchaseSKUs.Length; i++) {
			AndroidInAppPurchaseManager.Client.AddProduct(PurchaseSKUs[i]);
		}

		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		AndroidInAppPurchaseManager.Client.LoadStore();
	}
	
	static void OnBillingConnected(BillingResult result)
	{
		// Unsubscribing first means this handler runs at most once for each subscription.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

		if (result.IsSuccess) {
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
		}
        
		Debug.Log("Connection Responce: " + result.Response.ToString() + " " + result.Message);
	}


	static void OnRetriveProductsFinised(BillingResult result)
	{
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;

		Debug.Log("Connection Responce: " + result.Response.ToString() + " " + result.Message);
	}

	static void OnProductPurchased(BillingResult result)
	{
		if (result.IsSuccess) {
			HandleCompletedPurchase(result.Purchase.SKU);
		}
	}
	
	// Appends new text to the main debug Label.
	private void ShowDebugText (string debugText) {
		// First, make sure we have an active label. FindObject is an expensive operation, so we
		// only use it if the label is blank.
		if (debugLabel == null && GameObject.Find("Debug Label")) {
			debugLabel = GameObject.Find("Debug Label").GetComponent<Text>();
		}
		// Then set its text as requested.
		if (debugLabel != null) {
			// Text is added with a newline, so the label builds up a log rather than being
			// replaced.
			debugLabel.text += string.Format("{0}\n", debugText);
		}
		Debug.Log(debugText);
	}	
	
	public static void HandleCompletedPurchase (string purchaseId) {
		// Only the remove-ads id has an effect here; credit purchases pass through without any
		// action.
		if (purchaseId == "eh_noads") {
			AdsSuccessfullyRemoved();
		}
	}
	
	private static void AdsSuccessfullyRemoved () {
		PlayerPrefs.SetInt("NoAds", 1);
		// The restore button is hidden only when the no-ads button is found; GameObject.Find
		// returns only active objects.
		if (GameObject.Find("Button No Ads")) {
			GameObject.Find("Button No Ads").SetActive(false);

			if (GameObject.Find("Button Restore")) {
				GameObject.Find("Button Restore").SetActive(false);
			}
		}
	}
	
	public void PurchaseCredits (int amount) 
	{
		// Each known amount maps to its own product; any other amount, 5 included, buys the
		// 5-credit product.
		switch (amount) {
			case 100:
				AndroidInAppPurchaseManager.Client.Purchase("spinners_credits100");
				break;
			case 50:
				AndroidInAppPurchaseManager.Client.Purchase("spinners_credits50");
				break;
			case 10:
				AndroidInAppPurchaseManager.Client.Purchase("spinners_credits10");
				break;
			case 5:
			default:
				AndroidInAppPurchaseManager.Client.Purchase("spinners_credits5");
				break;
		}
	}

	public void RemoveAds ()
	{
		// If the inventory already shows the product as owned, the unlock is applied again without
		// starting a new purchase.
		bool productPurchased = AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("eh_noads");
		
		if (productPurchased) {
			HandleCompletedPurchase("eh_noads");
		} else {
			AndroidInAppPurchaseManager.Client.Purchase("eh_noads");
		}
	}

	public void RestoreAds ()
	{
		// Unlike RemoveAds, this never starts a purchase when the product is not owned.
		bool productPurchased = AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("eh_noads");

		if (productPurchased) {
			HandleCompletedPurchase("eh_noads");
		}
	}
}
