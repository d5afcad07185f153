using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

/// <summary>
/// Runs the store: builds the store items from storeCSV, starts the store and buys coin packs and
/// the other items through it. isAvailable is true once the store has started.
/// </summary>
public class InAppPurchaseManager : MonoBehaviour
{
	public delegate void OnStoreInitialisedHandler();
	public static event OnStoreInitialisedHandler OnStoreInitialised;

	public delegate void OnRestorePurchasesHandler(bool success);
	public static event OnRestorePurchasesHandler OnRestorePurchases;

	public static InAppPurchaseManager instance;
	public static bool isAvailable;

	public TextAsset storeCSV;

	private InAppPurchaseAssets assets;
	private System.Action<bool> purchaseCallback;

	// The store starts in Awake, before the widgets that need it check isAvailable in theirs.
	void Awake()
	{
		instance = this;

		assets = new InAppPurchaseAssets();
		assets.Initialise(storeCSV.text);

		StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;

		SoomlaStore.Initialize(assets);
	}

	void OnDestroy()
	{
		// The store events are static: a destroyed manager must stop answering them.
		StoreEvents.OnSoomlaStoreInitialized -= OnSoomlaStoreInitialized;
		StoreEvents.OnMarketPurchase -= OnMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsFinished -= OnRestoreTransactionsFinished;
		isAvailable = false;
	}

	private void OnSoomlaStoreInitialized()
	{
		isAvailable = true;

		if (OnStoreInitialised != null)
		{
			OnStoreInitialised();
		}
	}

	public bool PurchasesAlreadyRestored()
	{
		return SoomlaStore.TransactionsAlreadyRestored();
	}

	/// <summary>
	/// The store's price with its currency, e.g. "$0.99".
	/// </summary>
	public string GetLocalizedPriceForItem(string id)
	{
		PurchasableVirtualItem item = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(id);
		PurchaseWithMarket purchase = (PurchaseWithMarket)item.PurchaseType;
		return purchase.MarketItem.MarketPriceAndCurrency;
	}

	public int GetCurrencyAmountForItem(string id)
	{
		return assets.GetAssetFromItemId(id).currencyAmount;
	}

	public string GetLocalizedDescriptionForItem(string id)
	{
		return assets.GetAssetFromItemId(id).description;
	}

	public int GetItemBalance(string id)
	{
		return StoreInventory.GetItemBalance(id);
	}

	/// <summary>
	/// Starts a purchase; callback gets true when it is paid (a coin pack's coins are added first)
	/// and false when it is cancelled.
	/// </summary>
	public void BuyItem(string id, System.Action<bool> callback)
	{
		purchaseCallback = callback;
		StoreInventory.BuyItem(id);
	}

	private void OnMarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra)
	{
		VirtualCurrencyPack pack = item as VirtualCurrencyPack;
		if (pack != null)
		{
			UserManager.instance.AddDollas(pack.CurrencyAmount);
		}

		AnswerPurchase(true);
	}

	private void OnMarketPurchaseCancelled(PurchasableVirtualItem item)
	{
		AnswerPurchase(false);
	}

	// Each purchase is answered once.
	private void AnswerPurchase(bool success)
	{
		System.Action<bool> callback = purchaseCallback;
		purchaseCallback = null;

		if (callback != null)
		{
			callback(success);
		}
	}

	public void RestorePurchases()
	{
		SoomlaStore.RestoreTransactions();
	}

	private void OnRestoreTransactionsFinished(bool success)
	{
		if (OnRestorePurchases != null)
		{
			OnRestorePurchases(success);
		}
	}
}
