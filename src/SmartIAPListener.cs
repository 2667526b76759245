/*
 * Keeps one persistent listener for the purchase plugin's events and turns some of them into
 * StoreAssets state. The first instance to wake sets a static flag, survives scene loads and
 * starts SmartIAP; any later instance destroys its own object. While enabled it is subscribed to
 * fifteen SmartIAPAgent events. Each handler logs when _debug is set. Item data, owned items and
 * completed purchases also update StoreAssets, and item data can refresh an open shop screen.
 */
using UnityEngine;

public class SmartIAPListener : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and stays set across scene loads. Nothing here
    /// resets it, so no second listener can take over.
    /// </summary>
    private static bool _instanceFound = false;
    /// <summary>
    /// On by default. It gates only the log lines, never a state change.
    /// </summary>
    private bool _debug = true;
	
	void Awake()
	{
		if(_instanceFound)
		{
			Destroy(this.gameObject);
			return;
		}

        _instanceFound = true;
		DontDestroyOnLoad(this);

        // Runs only in the first instance, after it has been made persistent.
        SmartIAP.Instance();
	}

	void OnEnable()
    {
        // Each subscription here has a matching removal in OnDisable. Keeping the two lists in
        // step prevents duplicate calls after a re-enable and stale handlers on a destroyed
        // object.
        SmartIAPAgent.OnBillingSupported += OnBillingSupported;
        SmartIAPAgent.OnSubscriptionSupported += OnSubscriptionSupported;
        SmartIAPAgent.OnItemDataReady += OnItemDataReady;
        SmartIAPAgent.OnItemDataFailed += OnItemDataFailed;
        SmartIAPAgent.OnOwnedItemReported += OnOwnedItemReported;
        SmartIAPAgent.OnPurchaseCompleted += OnPurchaseCompleted;
        SmartIAPAgent.OnPurchaseFailed += OnPurchaseFailed;
        SmartIAPAgent.OnPurchaseCancelled += OnPurchaseCancelled;
        SmartIAPAgent.OnItemAlreadyOwned += OnItemAlreadyOwned;
        SmartIAPAgent.OnPurchaseCancelledByStore += OnPurchaseCancelledByStore;
        SmartIAPAgent.OnReceiptPosted += OnReceiptPosted;
        SmartIAPAgent.OnFailedToPostReceipt += OnFailedToPostReceipt;
        SmartIAPAgent.OnStoreDetected += OnStoreDetected;
        SmartIAPAgent.OnCompletedTransactionsRestored += OnCompletedTransactionsRestored;
        SmartIAPAgent.OnCompletedTransactionsFailedToRestore += OnCompletedTransactionsFailedToRestore;
    }
	void OnDisable()
    {
        SmartIAPAgent.OnBillingSupported -= OnBillingSupported;
        SmartIAPAgent.OnSubscriptionSupported -= OnSubscriptionSupported;
        SmartIAPAgent.OnItemDataReady -= OnItemDataReady;
        SmartIAPAgent.OnItemDataFailed -= OnItemDataFailed;
        SmartIAPAgent.OnOwnedItemReported -= OnOwnedItemReported;
        SmartIAPAgent.OnPurchaseCompleted -= OnPurchaseCompleted;
        SmartIAPAgent.OnPurchaseFailed -= OnPurchaseFailed;
        SmartIAPAgent.OnPurchaseCancelled -= OnPurchaseCancelled;
        SmartIAPAgent.OnItemAlreadyOwned -= OnItemAlreadyOwned;
        SmartIAPAgent.OnPurchaseCancelledByStore -= OnPurchaseCancelledByStore;
        SmartIAPAgent.OnReceiptPosted -= OnReceiptPosted;
        SmartIAPAgent.OnFailedToPostReceipt -= OnFailedToPostReceipt;
        SmartIAPAgent.OnStoreDetected -= OnStoreDetected;
        SmartIAPAgent.OnCompletedTransactionsRestored -= OnCompletedTransactionsRestored;
        SmartIAPAgent.OnCompletedTransactionsFailedToRestore -= OnCompletedTransactionsFailedToRestore;
    }


    /// <summary>
    /// Billing and subscription support are only logged, so a false value here does not block
    /// anything.
    /// </summary>
    void OnBillingSupported(bool supported, string response)
    {
        if (_debug)
            Debugger.Log(this.GetType().ToString() + " - OnBillingSupported: supported -> " + supported + ", response -> " + response);
    }
    void OnSubscriptionSupported(bool supported, string response)
    {
        if (_debug)
            Debugger.Log(this.GetType().ToString() + " - OnSubscriptionSupported: supported -> " + supported + ", response -> " + response);
    }
    void OnStoreDetected(SmartIAPStoreType store)
    {
        if (_debug)
            Debugger.Log(this.GetType().ToString() + " - OnStoreDetected Fired. Detected Store -> " + store);
    }
    void OnItemDataReady()
    {
        if (_debug)
            Debugger.Log(this.GetType().ToString() + " - OnItemDataReady() Fired.");

        // When ShouldUsePlusSmsStore is true, this event only logs.
        if(!StoreAssets.ShouldUsePlusSmsStore())
        {
            StoreAssets.itemsLoaded = true;

            // The shop is refreshed only when it is the loaded scene, and that scene must contain
            // an object named Manager with a ShopSceneManager.
            if(Application.loadedLevelName == "ShopScene")
                GameObject.Find("Manager").GetComponent<ShopSceneManager>().UpdateAll();
        }
    }
    void OnItemDataFailed(string err)
    {
        if (_debug)
            Debugger.Log(this.GetType().ToString() + " - OnItemDataFailed Fired. Err -> " + err);
        
        if(!StoreAssets.ShouldUsePlusSmsStore())
        {
            // Resets the flag, so a failure after an earlier success marks the items as not
            // loaded.
            StoreAssets.itemsLoaded = false;
        }
    }
    void OnOwnedItemReported(string sku)
    {
        if (_debug)
            Debugger.Log(this.GetType().ToString() + " - OnOwnedItemReported(" + sku + ") Fired.");

        if(!StoreAssets.ShouldUsePlusSmsStore())
        {
            StoreAssets.SetItemOwned(sku, true);
        }
    }
    void OnPurchaseCompleted(SmartIAPReceipt receipt)
    {
        // The log replaces the purchase token and the raw JSON with asterisks and prints the other
        // receipt fields as received.
        if (_debug)
            Debugger.Log(this.GetType().ToString() + " - OnPurchaseCompleted Fired.\n{\n" +
                         "  sku -> " + receipt.sku + ", \n" +
                         "  purchaseTime -> " + receipt.purchaseTime + ", \n" +
                         "  orderId -> " + receipt.orderId + ", \n" +
                         "  purchaseToken -> " + "***" + ", \n" +
                         "  purchaseState -> " + receipt.purchaseState + ", \n" +
                         "  packageName -> " + receipt.packageName + ", \n" +
                         "  originalJson -> " + "***" + ", \n" +
                         "  developerPayload -> " + receipt.developerPayload + ", \n" +
                         "  data -> " + receipt.data + "\n}\n");

        // The purchase is credited whatever ShouldUsePlusSmsStore returns, unlike in the item-data
        // and owned-item handlers.
        StoreAssets.OnMarketPurchase(receipt.sku);
    }
    /// <summary>
    /// The failure, cancellation, receipt and restore handlers from here on only log and change no
    /// state.
    /// </summary>
    void OnPurchaseFailed(string sku, string err)
    {
        if (_debug)
            Debugger.Log(this.GetType().ToString() + " - OnPurchaseFailed Fired. sku -> " + sku + ", err -> " + err);
    }
    void OnPurchaseCancelled(string sku)
    {
        if (_debug)
            Debugger.Log(this.GetType().ToString() + " - OnPurchaseCancelled Fired. sku -> " + sku);
    }
    void OnItemAlreadyOwned(string sku)
    {
        if (_debug)
            Debugger.Log(this.GetType().ToString() + " - OnItemAlreadyOwned(" + sku + ") Fired.");

        // Marks ownership without the ShouldUsePlusSmsStore check that OnOwnedItemReported makes.
        StoreAssets.SetItemOwned(sku, true);
    }
    void OnPurchaseCancelledByStore(string sku)
    {
        if (_debug)
            Debugger.Log(this.GetType().ToString() + " - OnPurchaseCancelledByStore: sku -> " + sku);
    }
    void OnReceiptPosted(string response)
    {
        if (_debug)
            Debugger.Log(this.GetType().ToString() + " - OnReceiptPosted Fired. Server Response: " + response);
    }
    void OnFailedToPostReceipt(string err)
    {
        if (_debug)
            Debugger.Log(this.GetType().ToString() + " - OnFailedToPostReceipt Fired. Err: " + err);
    }
    void OnCompletedTransactionsRestored()
    {
        if (_debug)
            Debugger.Log(this.GetType().ToString() + " - OnCompletedTransactionsRestored() Fired.");
    }
    void OnCompletedTransactionsFailedToRestore(string err)
    {
        if (_debug)
            Debugger.Log(this.GetType().ToString() + " - OnCompletedTransactionsFailedToRestore Fired. err -> " + err);
    }
}
