// Stand-in for the Soomla store: buying and balances. Billing answers unpaid unless a test marked the item paid.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public static class StoreInventory
	{
		private static Dictionary<string, int> balances = new Dictionary<string, int>();
		private static HashSet<string> paidForTest = new HashSet<string>();

		// Test only: the next BuyItem of this item id is paid.
		public static void MarkPaidForTest(string itemId)
		{
			paidForTest.Add(itemId);
		}

		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
			if (item == null)
			{
				Debug.LogError("StoreInventory: no purchasable item " + itemId);
				return;
			}

			if (!paidForTest.Remove(itemId))
			{
				StoreEvents.RaiseMarketPurchaseCancelled(item);
				return;
			}

			if (!(item is VirtualCurrencyPack))
			{
				balances[itemId] = GetItemBalance(itemId) + 1;
			}
			StoreEvents.RaiseMarketPurchase(item, "", new Dictionary<string, string>());
		}

		public static int GetItemBalance(string itemId)
		{
			int balance;
			balances.TryGetValue(itemId, out balance);
			return balance;
		}
	}
}
