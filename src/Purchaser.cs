/*
 * Sets up Unity IAP for a fixed list of product IDs, starts purchases and reports their results to
 * the game. Awake pairs each ID with a price in payCashsDir, registers the products and calls
 * UnityPurchasing.Initialize. OnInitialized then stores the controller and extensions, fills
 * DayPrices in ID order, and unpacks any subscription receipt into receiptInfor before calling
 * autoRenewingFinish. DoIapPurchase stores a result callback, which ProcessPurchase calls with 1
 * and OnPurchaseFailed calls with 0. RestorePurchases does its work only on Apple platforms.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using SimpleJson;

[Serializable]
public class ReceiptInfor
{
    public string orderId;
    public string packageName;
    public string productId;
    public long purchaseTime;
    public int purchaseState;
    public bool autoRenewing;
    public DeveloperPayload developerPayload;
}

[Serializable]
public class DeveloperPayload
{
    public string developerPayloadKey;
    public bool is_free_trial;
    public bool has_introductory_price_trial;
    public bool is_updated;
}

// Purchasing related code
public class Purchaser : MonoBehaviour, IStoreListener
{
    private IStoreController m_Controller;
    private IExtensionProvider m_StoreExtensionProvider;
    private IAppleExtensions m_AppleExtensions;
    private IGooglePlayStoreExtensions m_GooglePlayStoreExtensions;
    private CrossPlatformValidator validator;

    [HideInInspector]
    public ReceiptInfor receiptInfor;
    /// <summary>
    /// Called at the end of OnInitialized after receiptInfor has been set or left null; it has to
    /// be assigned before initialization finishes to be called.
    /// </summary>
    public CommonWorkFlow.Callback autoRenewingFinish;
    /// <summary>
    /// Localized price strings, one for each payIDs entry in the same order; the list stays empty
    /// until the store initializes.
    /// </summary>
    public List<string> DayPrices;

    /// <summary>
    /// The id argument of DoIapPurchase indexes this array, and payCashs must list prices in the
    /// same order.
    /// </summary>
    string[] payIDs = new string[] {
        "cr.gold.4500",
        "cr.gold.1750",
        "cr.gold.600",
        "cr.gold.275",
        "cr.gold.125",
        "cr.gold.300",
        "cr.spin"
    };

    Dictionary<string, float> payCashsDir = new Dictionary<string, float>();

    /// <summary>
    /// Prices at the same index as payIDs, used for analytics reporting in ProcessPurchase.
    /// </summary>
    float[] payCashs = new float[] {
        99.99f,
        49.99f,
        19.99f,
        9.99f,
        5.99f,
        7.99f,
        0.99f
    };

    public float[] PayCashs
    {
        get
        {
            return this.payCashs;
        }
    }

    private void DipachPayCashs()
    {
        // A length mismatch leaves the map empty instead of pairing IDs with the wrong prices.
        if (payIDs.Length != payCashs.Length)
            return;
        for (int i = 0; i < payIDs.Length; i++)
        {
            // For a duplicated ID, the first price is kept.
            if (!payCashsDir.ContainsKey(payIDs[i]))
                payCashsDir.Add(payIDs[i], payCashs[i]);
        }
    }
    private void Awake()
    {
        DipachPayCashs();

        DayPrices = new List<string>();

        var module = StandardPurchasingModule.Instance();
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);

        for (int i = 0; i < payIDs.Length; i++)
        {
            if (i != 10)
                builder.AddProduct(payIDs[i], ProductType.Consumable);
            else
                builder.AddProduct(payIDs[i], ProductType.Subscription);
        }
        // Initialization is asynchronous, and its result arrives in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    void Update()
    {
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_Controller = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
        // Obtains the store extension interfaces.
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        m_GooglePlayStoreExtensions = extensions.GetExtension<IGooglePlayStoreExtensions>();

        // Deferred Apple purchases, which wait on outside approval, are only logged by OnDeferred.
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        for (int i = 0; i < payIDs.Length; i++)
        {
            var product = m_Controller.products.WithID(payIDs[i]);
            var price = product.metadata.localizedPriceString;
            decimal decPrice = product.metadata.localizedPrice;
            // DayPrices[i] holds the price string for payIDs[i].
            DayPrices.Add(price);
        }

        Dictionary<string, string> resultM = m_AppleExtensions.GetIntroductoryPriceDictionary();
        resultM = m_GooglePlayStoreExtensions.GetProductJSONDictionary();

        receiptInfor = null;
        // Only products with a receipt whose store description contains "subscription" are parsed;
        // if several match, the last one wins.
        foreach (Product p in controller.products.all)
        {
            if (p.availableToPurchase && (p.receipt != null) && p.metadata.localizedDescription.Contains("subscription"))
            {
                Debug.LogError("------------Check receipt ------- " + p.receipt + "---- Check receipt---------");
                // string内容可以用jsonobject来解析 读取。
                JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(p.receipt);
                string jstr = jsonObject.GetString("Payload");
                JsonObject jsonObject1 = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(jstr);
                JsonObject jobj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(jsonObject1.GetString("json"));

                receiptInfor = new ReceiptInfor();
                receiptInfor.orderId = jobj.GetString("orderId");
                receiptInfor.packageName = jobj.GetString("packageName");
                receiptInfor.productId = jobj.GetString("productId");
                receiptInfor.purchaseTime = jobj.GetLong("purchaseTime");
                receiptInfor.autoRenewing = jobj.GetBoolean("autoRenewing");

                DeveloperPayload developerPayload = new DeveloperPayload();
                string developerPayloadStr = jobj.GetString("developerPayload");
                // developerPayload is a JSON string of its own, parsed a fourth time to read the
                // trial and update flags.
                JsonObject jobjs = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(developerPayloadStr);
                Debug.LogError(jobjs + " jobj receiptInfor.autoRenewing " + receiptInfor.autoRenewing + "  receiptInfor.purchaseTime " + receiptInfor.purchaseTime);
                developerPayload.developerPayloadKey = jobjs.GetString("developerPayload");
                developerPayload.is_free_trial = jobjs.GetBoolean("is_free_trial");
                developerPayload.has_introductory_price_trial = jobjs.GetBoolean("has_introductory_price_trial");
                developerPayload.is_updated = jobjs.GetBoolean("is_updated");

                receiptInfor.developerPayload = developerPayload;
            }
        }
        if (receiptInfor != null)
        {
            Debug.Log("-----------------------------------------存在订阅数据-------------------------------------");
        }
        else
        {
            Debug.Log("----------------------------------------- 没有订阅 或者取消订阅-------------------------------------");
        }

        // Runs whether or not a subscription was found, so callers check receiptInfor for null.
        if (autoRenewingFinish != null)
            autoRenewingFinish();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        // Failures are only logged and m_Controller stays null, so later purchases report 0 and
        // restores stop early.
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    //
    // 购买
    //

    public void DoIapPurchase(int id, System.Action<int> ation)
    {
        // The callback is stored before any checks, so every outcome, immediate or from the store,
        // reports through it: 1 for success and 0 for failure.
        payAtion = ation;
        if (m_Controller != null)
        {
            // id indexes payIDs, so 0 buys cr.gold.4500; it must be in the range 0 to 6.
            var product = m_Controller.products.WithID(payIDs[id]);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(">>>>>>>>>>start pay");
                m_Controller.InitiatePurchase(product);
            }
            else
            {
                Debug.Log(">>>>>>>>>>fail 1");
                payAtion(0);
            }
        }
        else
        {
            Debug.Log(">>>>>>>>>>fail 2  m_Controller = null");
            payAtion(0);
        }
    }
    System.Action<int> payAtion;

    // 成功

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);

        // Success is reported before analytics; returning Complete tells Unity IAP that the
        // purchase is finished and should not be delivered again.
        payAtion(1);

        // The amount reported is the fixed price from payCashs for this ID, not the store's
        // localized price.
        Umeng.GA.Pay(payCashsDir[e.purchasedProduct.definition.id], 22, 1);
        SDKSupervisorDemo._ins.FBDataPurchase(payCashsDir[e.purchasedProduct.definition.id], 1);

        return PurchaseProcessingResult.Complete;
    }

    // 失败

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log(string.Format("purchase failed of reason : {0}", p.ToString()));
        // 失败的话
        payAtion(0);
    }

    private void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }

    public void RestorePurchases(System.Action cb)
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either
            // waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ...
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                // cb runs only on a successful result, so a failure or a platform other than Apple
                // never calls it.
                if (result && null != cb)
                {
                    cb();
                }
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    private bool IsInitialized()
    {
        // Both references are set together in OnInitialized, so this is true only after
        // initialization succeeds.
        return m_Controller != null && m_StoreExtensionProvider != null;
    }
}
