// Stand-in for the Android native plugin: billing answers unpaid (only a test's own call makes a purchase go through),
// analytics keeps and logs its hits, the rating page and the +1 button keep what they were asked.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;
    public static T Instance
    {
        get
        {
            if (!instance) instance = FindObjectOfType<T>();
            if (!instance)
            {
                var go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                instance = go.AddComponent<T>();
            }
            return instance;
        }
    }
}

/// <summary>Keeps every hit it was sent, and logs it.</summary>
public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
    public bool IsTracking { get; private set; }
    public readonly List<string> Hits = new List<string>();

    public void StartTracking() { IsTracking = true; }
    public void SendView(string screenName) { Hit("view|" + screenName); }
    public void SendEvent(string category, string action, string label) { Hit("event|" + category + "|" + action + "|" + label); }
    public void SendTiming(string category, long intervalInMilliseconds, string name = "", string label = "") { Hit("timing|" + category + "|" + intervalInMilliseconds + "|" + name + "|" + label); }
    void Hit(string hit) { Hits.Add(hit); Debug.Log("Analytics " + hit); }
}

public class GooglePurchaseTemplate
{
    public string SKU;
    public string orderId;
    public string token;
}

public class GoogleProductTemplate
{
    public string SKU;
    public string title;
    public string price;
}

public class GoogleInventory
{
    readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
    readonly HashSet<string> purchased = new HashSet<string>();
    public List<GoogleProductTemplate> Products { get { return products; } }
    public bool IsProductPurchased(string SKU) { return purchased.Contains(SKU); }
    internal void Own(string sku, bool owned) { if (owned) purchased.Add(sku); else purchased.Remove(sku); }
}

public class BillingResult
{
    public BillingResult(bool isSuccess, string message, GooglePurchaseTemplate purchase = null)
    {
        this.isSuccess = isSuccess; this.message = message; this.purchase = purchase;
    }
    public bool isSuccess { get; }
    public bool isFailure { get { return !isSuccess; } }
    public string message { get; }
    public GooglePurchaseTemplate purchase { get; }
}

/// <summary>
/// A billing stand-in with no store behind it: every purchase the game asks for comes back unpaid.
/// Only a test's own call of TestCompletePurchase makes one go through.
/// </summary>
public class AndroidInAppPurchaseManager
{
    static AndroidInAppPurchaseManager instance;
    public static AndroidInAppPurchaseManager Instance { get { return instance ?? (instance = new AndroidInAppPurchaseManager()); } }

    public static event Action<BillingResult> ActionProductPurchased = delegate { };
    public static event Action<BillingResult> ActionProductConsumed = delegate { };
    public static event Action<BillingResult> ActionBillingSetupFinished = delegate { };
    public static event Action<BillingResult> ActionRetrieveProducsFinished = delegate { };

    readonly List<string> productIds = new List<string>();
    public GoogleInventory Inventory { get; } = new GoogleInventory();
    public bool IsConnected { get; private set; }
    public readonly List<string> PurchaseRequests = new List<string>();

    public void AddProduct(string SKU) { if (!productIds.Contains(SKU)) productIds.Add(SKU); }
    public void LoadStore()
    {
        IsConnected = true;
        ActionBillingSetupFinished(new BillingResult(true, "Billing stand-in connected"));
    }
    public void RetrieveProducDetails()
    {
        Inventory.Products.Clear();
        // The title is just the SKU and the price is empty, unlike the real plugin, which fills
        // both from the Google Play listing.
        foreach (var id in productIds) Inventory.Products.Add(new GoogleProductTemplate { SKU = id, title = id, price = "" });
        ActionRetrieveProducsFinished(new BillingResult(true, "Products listed"));
    }
    public void Purchase(string SKU)
    {
        PurchaseRequests.Add(SKU);
        Debug.Log("Billing stand-in: purchase of " + SKU + " is not paid");
        ActionProductPurchased(new BillingResult(false, "Not paid: no store behind the billing stand-in", new GooglePurchaseTemplate { SKU = SKU }));
    }
    public void Consume(string SKU)
    {
        bool owned = Inventory.IsProductPurchased(SKU);
        Inventory.Own(SKU, false);
        ActionProductConsumed(new BillingResult(owned, owned ? "Consumed" : "Not owned", new GooglePurchaseTemplate { SKU = SKU }));
    }

    /// <summary>For tests only: the store reports the product as paid.</summary>
    public void TestCompletePurchase(string SKU)
    {
        Inventory.Own(SKU, true);
        ActionProductPurchased(new BillingResult(true, "Paid (test)", new GooglePurchaseTemplate { SKU = SKU, orderId = "TEST-" + SKU }));
    }
}

public static class AndroidNativeUtility
{
    public static readonly List<string> OpenedRatingPages = new List<string>();
    public static void OpenAppRatingPage(string url) { OpenedRatingPages.Add(url); Debug.Log("Rating page " + url); }
}

public enum AN_PlusBtnSize { SIZE_SMALL, SIZE_MEDIUM, SIZE_TALL, SIZE_STANDARD }
public enum AN_PlusBtnAnnotation { ANNOTATION_INLINE, ANNOTATION_BUBBLE, ANNOTATION_NONE }

/// <summary>The Google +1 button: nothing is drawn; it keeps its place and whether it is shown, and Click raises ButtonClicked.</summary>
public class AN_PlusButton
{
    public static readonly List<AN_PlusButton> Created = new List<AN_PlusButton>();
    public string Url { get; }
    public TextAnchor Gravity { get; private set; }
    public int X { get; private set; }
    public int Y { get; private set; }
    public bool IsShowed { get; private set; }
    public event Action ButtonClicked = delegate { };

    /// <summary>
    /// Size and annotation are ignored here, while the real plugin uses them to lay out the native
    /// button.
    /// </summary>
    public AN_PlusButton(string url, AN_PlusBtnSize size, AN_PlusBtnAnnotation annotation) { Url = url; Created.Add(this); }
    public void SetGravity(TextAnchor gravity) { Gravity = gravity; }
    public void SetPosition(int x, int y) { X = x; Y = y; }
    public void Show() { IsShowed = true; }
    public void Hide() { IsShowed = false; }
    /// <summary>What a tap on the shown button does.</summary>
    public void Click() { if (IsShowed) ButtonClicked(); }
}
