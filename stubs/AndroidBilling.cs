// Stand-in for the Android in-app purchase plugin (AndroidInAppPurchaseManager and its types):
// there is no store and no payment. It answers unpaid: the store loads, but a purchase never
// succeeds and the inventory owns nothing. Only a test's own call (TestPurchase) completes one.
// Its events are raised on the next frame, not inside the call.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class BillingResult
{
    public readonly bool IsSuccess;
    public readonly int Response;
    public readonly string Message;
    public readonly GooglePurchaseTemplate Purchase;

    public BillingResult(int response, string message, string sku = null)
    {
        Response = response;
        Message = message;
        IsSuccess = response == 0;
        Purchase = sku == null ? null : new GooglePurchaseTemplate { SKU = sku };
    }
}

public class AndroidInventory
{
    internal readonly HashSet<string> owned = new HashSet<string>();
    public bool IsProductPurchased(string SKU) => owned.Contains(SKU);
}

public class AndroidInAppPurchaseManager
{
    public static AndroidInAppPurchaseManager Client { get; private set; } = new AndroidInAppPurchaseManager();
    public static event Action<BillingResult> ActionBillingSetupFinished, ActionRetrieveProducsFinished, ActionProductPurchased;

    public readonly AndroidInventory Inventory = new AndroidInventory();
    public readonly List<string> Products = new List<string>();

    public void AddProduct(string SKU) => Products.Add(SKU);
    public void LoadStore() => Later(() => ActionBillingSetupFinished?.Invoke(new BillingResult(0, "Setup successful.")));
    public void RetrieveProducDetails() => Later(() => ActionRetrieveProducsFinished?.Invoke(new BillingResult(0, "OK")));

    /// <summary>Unpaid: the result is never a success.</summary>
    public void Purchase(string SKU) => Later(() => ActionProductPurchased?.Invoke(new BillingResult(1, "User canceled.", SKU)));

    /// <summary>For a test only: the product is bought and owned.</summary>
    public void TestPurchase(string SKU)
    {
        Inventory.owned.Add(SKU);
        Later(() => ActionProductPurchased?.Invoke(new BillingResult(0, "OK", SKU)));
    }

    static void Later(Action action) => Host.nextFrame.Add(action);

    internal static void Reset()
    {
        Client = new AndroidInAppPurchaseManager();
        ActionBillingSetupFinished = ActionRetrieveProducsFinished = ActionProductPurchased = null;
    }
}

/// <summary>The banner type that StoreManager's field names; no banner is shown.</summary>
public class GoogleMobileAdBanner { }
