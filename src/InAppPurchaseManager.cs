/*
 * Registers the game's gem, coin and remove-ads products with the Android billing plugin, connects
 * to the store and grants currency for purchases. A purchase goes through PurchaseItem, then
 * OnProductPurchased, which consumes consumable products; OnProductConsumed then adds the coins or
 * gems and raises donePurchase, and Update turns that flag into onCompletePurchase. All listeners
 * and flags are static, so every instance shares them and init subscribes only once. After billing
 * connects, product details are fetched and any purchase still left unconsumed is consumed, which
 * grants it.
 */
using UnityEngine;
using UnityEngine.Events;


public class InAppPurchaseManager : MonoBehaviour {

    public const string PACKGEM1 = "com.pelvetro.legendary.warrior.wars.product.gem1";
    public const string PACKGEM2 = "com.pelvetro.legendary.warrior.wars.product.gem2";
    public const string PACKGEM3 = "com.pelvetro.legendary.warrior.wars.product.gem3";
    public const string PACKGEM4 = "com.pelvetro.legendary.warrior.wars.product.gem4";
    public const string PACKGEM5 = "com.pelvetro.legendary.warrior.wars.product.gem5";
    public const string PACKGEM6 = "com.pelvetro.legendary.warrior.wars.product.gem6";
    public const string PACKCOIN1 = "com.pelvetro.legendary.warrior.wars.product.gold2";
    public const string PACKCOIN2 = "com.pelvetro.legendary.warrior.wars.product.gold3";
    public const string PACKCOIN3 = "com.pelvetro.legendary.warrior.wars.product.gold4";
    public const string PACKCOIN4 = "com.pelvetro.legendary.warrior.wars.product.gold5";
    public const string PACKCOIN5 = "com.pelvetro.legendary.warrior.wars.product.gold6";
    public const string PACKCOIN6 = "com.pelvetro.legendary.warrior.wars.product.gold7";
    public const string REMOVEADS = "com.pelvetro.legendary.warrior.wars.product.removeads";
    public UnityEvent onCompletePurchase;
   
    /// <summary>
    /// Static, so the consume callback may set it and whichever instance's Update runs first clears
    /// it; only that instance fires its onCompletePurchase.
    /// </summary>
    private static bool donePurchase = false;

    /// <summary>
    /// Becomes true only after product details were retrieved successfully; read through isInited.
    /// </summary>
    private static bool _isInited = false;
   

    /// <summary>
    /// Guards init so the products and event handlers are registered once per run, however many
    /// instances wake; a second subscription would run each handler twice per event.
    /// </summary>
    static bool ListnersAdded = false;
    /// <summary>
    /// Every instance calls init, but only the first call does any work.
    /// </summary>
    private void Awake() {
        init();
    }
    public static void init() {

        if (ListnersAdded) {
            return;
        }

        AndroidInAppPurchaseManager.Instance.AddProduct(PACKGEM1);
        AndroidInAppPurchaseManager.Instance.AddProduct(PACKGEM2);
        AndroidInAppPurchaseManager.Instance.AddProduct(PACKGEM3);
        AndroidInAppPurchaseManager.Instance.AddProduct(PACKGEM4);
        AndroidInAppPurchaseManager.Instance.AddProduct(PACKGEM5);
        AndroidInAppPurchaseManager.Instance.AddProduct(PACKGEM6);
        AndroidInAppPurchaseManager.Instance.AddProduct(PACKCOIN1);
        AndroidInAppPurchaseManager.Instance.AddProduct(PACKCOIN2);
        AndroidInAppPurchaseManager.Instance.AddProduct(PACKCOIN3);
        AndroidInAppPurchaseManager.Instance.AddProduct(PACKCOIN4);
        AndroidInAppPurchaseManager.Instance.AddProduct(PACKCOIN5);
        AndroidInAppPurchaseManager.Instance.AddProduct(PACKCOIN6);

        //NOADS is NON consumable
        AndroidInAppPurchaseManager.Instance.AddProduct(REMOVEADS);



        //Listen for purchase events
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        // Currency is granted in the consume handler, not in the purchase handler.
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;





        //Listen for connection event
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;



        //connecting to the store
        AndroidInAppPurchaseManager.Instance.LoadStore();


        // Set only after LoadStore has been called, so the early return in later calls skips all
        // registration.
        ListnersAdded = true;
    }

    private void Update() {
        if (donePurchase) {
            onCompletePurchase.Invoke();
            donePurchase = false;
        }
    }

    /// <summary>
    /// Entry point for UI buttons; pass one of the SKU constants so the handlers below recognise
    /// it.
    /// </summary>
    public void PurchaseItem(string SKU) {

        AndroidInAppPurchaseManager.Instance.Purchase(SKU);
    }




    private static void purchase(string SKU) {
        AndroidInAppPurchaseManager.Instance.Purchase(SKU);
    }

    private static void consume(string SKU) {
        AndroidInAppPurchaseManager.Instance.Consume(SKU);
    }


    public static bool isInited {
        get {

            return _isInited;
        }
    }
    /// <summary>
    /// Consumable SKUs are only consumed here, and their reward waits for the consume callback;
    /// REMOVEADS is not consumed but is granted at once through GameData.PurchaseRemoveAds. An SKU
    /// not listed falls through and is ignored.
    /// </summary>
    static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
        switch (purchase.SKU) {

            case PACKCOIN1:
                consume(PACKCOIN1);
                break;

            case PACKCOIN2:
                consume(PACKCOIN2);
                break;

            case PACKCOIN3:
                consume(PACKCOIN3);
                break;

            case PACKCOIN4:
                consume(PACKCOIN4);
                break;
            case PACKCOIN5:
                consume(PACKCOIN5);
                break;
            case PACKCOIN6:
                consume(PACKCOIN6);
                break;

            case PACKGEM1:
                consume(PACKGEM1);
                break;
            case PACKGEM2:
                consume(PACKGEM2);
                break;
            case PACKGEM3:
                consume(PACKGEM3);
                break;
            case PACKGEM4:
                consume(PACKGEM4);
                break;
            case PACKGEM5:
                consume(PACKGEM5);
                break;
            case PACKGEM6:
                consume(PACKGEM6);
                break;



            //or disable advertisments
            case REMOVEADS:
                GameData.PurchaseRemoveAds();
                break;



        }
    }

    /// <summary>
    /// Maps each consumed SKU to its reward, e.g. PACKCOIN1 adds 3000 coins and PACKGEM6 adds 1500
    /// gems. For coins, the constant names and their SKU suffixes differ, PACKCOIN1 ending in
    /// gold2.
    /// </summary>
    static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
        switch (purchase.SKU) {

            case PACKCOIN1:
                GameData.AddCoin(3000);
                break;

            case PACKCOIN2:
                GameData.AddCoin(5500);
                break;

            case PACKCOIN3:
                GameData.AddCoin(12000);
                break;

            case PACKCOIN4:
                GameData.AddCoin(17500);
                break;
            case PACKCOIN5:
                GameData.AddCoin(24000);
                break;
            case PACKCOIN6:
                GameData.AddCoin(45000);
                break;

            case PACKGEM1:
                GameData.AddGem(100);
                break;
            case PACKGEM2:
                GameData.AddGem(180);
                break;
            case PACKGEM3:
                GameData.AddGem(420);
                break;
            case PACKGEM4:
                GameData.AddGem(600);
                break;
            case PACKGEM5:
                GameData.AddGem(850);
                break;
            case PACKGEM6:
                GameData.AddGem(1500);
                break;



            // Consuming REMOVEADS grants nothing here.
            case REMOVEADS:
                break;


        }
        // Set for every successful consume, including REMOVEADS and SKUs not listed above.
        donePurchase = true;
    }

    private static void OnProductPurchased(BillingResult result) {
        // Failed results are dropped without notice.
        if (result.isSuccess) {
           

            // result.purchase carries the SKU that the switch matches.
            OnProcessingPurchasedProduct(result.purchase);
        } else {
            
        }
    }

    private static void OnProductConsumed(BillingResult result) {
        if (result.isSuccess) {
         
            OnProcessingConsumeProduct(result.purchase);
        } else {
          
        }
    }

    /// <summary>
    /// Unsubscribes first so it runs once; only a successful connection goes on to request product
    /// details, so a failure leaves isInited false.
    /// </summary>
    private static void OnBillingConnected(BillingResult result) {
        //we don't want to listen this event anymore
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        if (result.isSuccess) {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;

            AndroidInAppPurchaseManager.Instance.RetrieveProducDetails();

        }
    }



    //event is fired when store is loaded and all products can be shown.
    private static void OnRetrieveProductsFinised(BillingResult result) {
        //we don't want to listen this event anymore
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;


        

        // On success, leftover purchases are consumed before isInited turns true; a failure leaves
        // it false.
        if (result.isSuccess) { //Store loaded

            UpdateStoreData();

            _isInited = true;

        } else {//Fail

        }



    }


    /// <summary>
    /// Consumes every product the inventory still reports as purchased, so a purchase whose consume
    /// never finished is granted through OnProductConsumed on the next store load.
    /// </summary>
    private static void UpdateStoreData() {

        // on this moment all purchased items should be consumed 

        foreach (GoogleProductTemplate p in AndroidInAppPurchaseManager.Instance.Inventory.Products) {

         }

        // Each check is independent, so several leftover products are all consumed in one pass,
        // each granting its own reward.
        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(PACKCOIN1)) {


            consume(PACKCOIN1);

        }
        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(PACKCOIN2)) {

            consume(PACKCOIN2);

        }

        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(PACKCOIN3)) {

            consume(PACKCOIN3);

        }

        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(PACKCOIN4)) {


            consume(PACKCOIN4);

        }
        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(PACKCOIN5)) {

            consume(PACKCOIN5);

        }

        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(PACKCOIN6)) {

            consume(PACKCOIN6);

        }
        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(PACKGEM1)) {

            consume(PACKGEM1);

        }
        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(PACKGEM2)) {

            consume(PACKGEM2);

        }

        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(PACKGEM3)) {

            consume(PACKGEM3);

        }

        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(PACKGEM4)) {


            consume(PACKGEM4);

        }
        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(PACKGEM5)) {

            consume(PACKGEM5);

        }

        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(PACKGEM6)) {

            consume(PACKGEM6);

        }
        // REMOVEADS is consumed here too, which reaches the empty REMOVEADS case in the consume
        // handler, whereas the purchase path never consumes it.
        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(REMOVEADS)) {

            consume(REMOVEADS);

        }
           
            
    }



}
