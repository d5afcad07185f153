/*
 * Builds the Soomla store catalog from CSV text. Initialise turns each row into an Asset, adds
 * currency-pack rows as coin packs and lifetime rows as lifetime goods, and indexes every row by
 * item id for price and purchase-id lookups. The store's Get methods return new arrays of whatever
 * Initialise has added so far, and the single coin currency exists from construction.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla;
using Soomla.Store;

public class InAppPurchaseAssets : IStoreAssets
{
	public const string COINS_CURRENCY_ITEM_ID = "currency_coins";
	List<VirtualCurrencyPack> currencyPacks = new List<VirtualCurrencyPack>();
	List<VirtualGood> goods = new List<VirtualGood>();
	Dictionary<string, Asset> itemIdToAsset = new Dictionary<string, Asset>();

	// currencies
	VirtualCurrency COINS_CURRENCY = new VirtualCurrency(
		"Coins",						// name
		string.Empty,					// description
		COINS_CURRENCY_ITEM_ID			// item id
		);

	public void Initialise (string csvText) {
		List<Dictionary<string, object>> list = ParseCSV.parse (csvText);
		for (int i = 0; i < list.Count; i++) {

			var entry = list [i];
			Asset newAsset = new Asset ();

			// Common to currency packs and lifetime upgrades
			newAsset.type = (AssetType)System.Enum.Parse (typeof(AssetType), entry["assetType"].ToString());
			newAsset.name = entry["name"].ToString();
			newAsset.description = entry["description"].ToString();
			newAsset.currencyAmount = int.Parse(entry["currencyAmount"].ToString());
			newAsset.purchaseId = (string)entry["id_GooglePlay"];
			newAsset.itemId = entry["id"].ToString();
			// Invariant culture makes "0.99" parse the same whatever the device locale.
			newAsset.price = float.Parse(entry["price"].ToString(), System.Globalization.CultureInfo.InvariantCulture);

			if (newAsset.type == AssetType.CurrencyPack) {
				VirtualCurrencyPack pack = new VirtualCurrencyPack(newAsset.name, newAsset.description, newAsset.itemId, newAsset.currencyAmount, COINS_CURRENCY_ITEM_ID, new Soomla.Store.PurchaseWithMarket(newAsset.purchaseId, newAsset.price));
				currencyPacks.Add (pack);
			} else if (newAsset.type == AssetType.Lifetime) {
				LifetimeVG vg = new LifetimeVG(newAsset.name, newAsset.description, newAsset.itemId, new Soomla.Store.PurchaseWithMarket(newAsset.purchaseId, newAsset.price));
				goods.Add (vg);
			}

			// Consumable and Subscription rows reach only this lookup. A repeated id overwrites
			// the earlier entry here, while both rows stay in the store lists.
			itemIdToAsset[newAsset.itemId] = newAsset;
		}
	}

	public Asset GetAssetFromItemId (string id) {
		// An id that Initialise did not load throws KeyNotFoundException.
		return itemIdToAsset [id];
	}

	public string GetPurchaseIdFromItemId (string id) {
		return itemIdToAsset [id].purchaseId;
	}

	public struct Asset {
		public AssetType type;
		public string name, description;
		public int currencyAmount;
		public string purchaseId, itemId;
		public float price;
	}

	public enum AssetType {
		CurrencyPack,
		Consumable,
		Lifetime,
		Subscription
	}

	public int GetVersion() {
		return 1;
	}

	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{COINS_CURRENCY};
	}

	public VirtualGood[] GetGoods() {
		return goods.ToArray ();
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return currencyPacks.ToArray();
	}

	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[0];
	}
}
