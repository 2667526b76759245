// Stand-in for the NeatPlug Smart IAP billing plugin (not the plugin itself): no store and no
// payment. Initialize reports billing supported and item data ready, Purchase always ends unpaid
// (OnPurchaseFailed), RestoreCompletedTransactions restores nothing, and item info comes from the
// stand-in's own table. Like the plugin's, results are raised later: the events are raised once,
// at the end of the next frame's Update (EngineHost.AfterUpdate). Only CompletePurchaseForTest,
// for tests, raises OnPurchaseCompleted, and it does so at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum SmartIAPStoreSelection { GooglePlay }
public enum SmartIAPStoreType { GooglePlay }

public class SmartIAPItem
{
	public string sku, title, description, currency;
	public float price;
}

public class SmartIAPReceipt
{
	public string sku, orderId, packageName, developerPayload, data;
	/// <summary>Milliseconds since 1970-01-01 UTC.</summary>
	public long purchaseTime;
	/// <summary>0 = purchased.</summary>
	public int purchaseState;
}

public class SmartIAP
{
	static SmartIAP instance;
	static readonly Dictionary<string, SmartIAPItem> items = new Dictionary<string, SmartIAPItem>
	{
		{ "superpack1", Item("superpack1", "Super Pack", "Unlocks the quick match and the choice of hall.", 2.99f) },
		{ "isotonic", Item("isotonic", "Isotonic Drink", "Refreshes your team for one match.", 0.99f) },
		{ "teams_unlock", Item("teams_unlock", "All Teams", "Unlocks every national team.", 1.99f) },
		{ "ballspack1", Item("ballspack1", "Balls Pack", "New balls to play with.", 0.99f) },
	};
	readonly List<Action> pending = new List<Action>();
	bool hooked;

	static SmartIAPItem Item(string sku, string title, string description, float price)
	{
		return new SmartIAPItem { sku = sku, title = title, description = description, currency = "USD", price = price };
	}

	public static SmartIAP Instance()
	{
		if (instance == null) instance = new SmartIAP();
		return instance;
	}

	public void Initialize(SmartIAPStoreSelection store, string googlePlayPublicKey, string samsungGroupId, bool testMode,
		bool showSpinnerWhenNecessary, string[] skusConsumable, string[] skusNonConsumable, string[] skusSubscription,
		string[] samsungSkusMap, bool showSamsungInitSpinner, bool verifyReceiptFromDevice, string serverReceiveReceiptURL)
	{
		Later(() =>
		{
			SmartIAPAgent.StoreDetected(SmartIAPStoreType.GooglePlay);
			SmartIAPAgent.BillingSupported(true, "Stand-in store: no payments are taken");
			SmartIAPAgent.ItemDataReady();
		});
	}

	/// <summary>Never charges anything: raises OnPurchaseFailed for the sku.</summary>
	public void Purchase(string sku)
	{
		string err = items.ContainsKey(sku ?? "") ? "No payment service in this build" : "Unknown item";
		Later(() => SmartIAPAgent.PurchaseFailed(sku, err));
	}

	/// <summary>The stand-in's own data for superpack1, isotonic, teams_unlock and ballspack1; null for any other sku.</summary>
	public SmartIAPItem GetItemInfo(string sku)
	{
		SmartIAPItem item;
		return sku != null && items.TryGetValue(sku, out item) ? item : null;
	}

	public float GetItemPrice(string sku)
	{
		SmartIAPItem item = GetItemInfo(sku);
		return item == null ? 0f : item.price;
	}

	/// <summary>Restores nothing: no OnOwnedItemReported, then OnCompletedTransactionsRestored.</summary>
	public void RestoreCompletedTransactions()
	{
		Later(() => SmartIAPAgent.CompletedTransactionsRestored());
	}

	/// <summary>
	/// FOR TESTS ONLY: raises OnPurchaseCompleted for sku at once, with a receipt, as if the store
	/// had been paid. Nothing in the game or the host may call it; it is the only way a purchase
	/// completes in this stand-in.
	/// </summary>
	public void CompletePurchaseForTest(string sku)
	{
		SmartIAPAgent.PurchaseCompleted(new SmartIAPReceipt
		{
			sku = sku,
			orderId = "TEST." + Guid.NewGuid().ToString("N"),
			packageName = "test.package",
			developerPayload = "",
			data = "",
			purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
			purchaseState = 0
		});
	}

	void Later(Action a)
	{
		if (!hooked)
		{
			EngineHost.AfterUpdate += RaisePending;
			hooked = true;
		}
		pending.Add(a);
	}

	void RaisePending()
	{
		if (pending.Count == 0) return;
		List<Action> now = new List<Action>(pending);
		pending.Clear();
		foreach (Action a in now)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}

/// <summary>The plugin's events, static as the plugin's are.</summary>
public static class SmartIAPAgent
{
#pragma warning disable 0067
	public static event Action<bool, string> OnBillingSupported;
	public static event Action<bool, string> OnSubscriptionSupported;
	public static event Action OnItemDataReady;
	public static event Action<string> OnItemDataFailed;
	public static event Action<string> OnOwnedItemReported;
	public static event Action<SmartIAPReceipt> OnPurchaseCompleted;
	public static event Action<string, string> OnPurchaseFailed;
	public static event Action<string> OnPurchaseCancelled;
	public static event Action<string> OnItemAlreadyOwned;
	public static event Action<string> OnPurchaseCancelledByStore;
	public static event Action<string> OnReceiptPosted;
	public static event Action<string> OnFailedToPostReceipt;
	public static event Action<SmartIAPStoreType> OnStoreDetected;
	public static event Action OnCompletedTransactionsRestored;
	public static event Action<string> OnCompletedTransactionsFailedToRestore;
#pragma warning restore 0067

	internal static void StoreDetected(SmartIAPStoreType store) { OnStoreDetected?.Invoke(store); }
	internal static void BillingSupported(bool supported, string response) { OnBillingSupported?.Invoke(supported, response); }
	internal static void ItemDataReady() { OnItemDataReady?.Invoke(); }
	internal static void PurchaseFailed(string sku, string err) { OnPurchaseFailed?.Invoke(sku, err); }
	internal static void PurchaseCompleted(SmartIAPReceipt receipt) { OnPurchaseCompleted?.Invoke(receipt); }
	internal static void CompletedTransactionsRestored() { OnCompletedTransactionsRestored?.Invoke(); }
}
