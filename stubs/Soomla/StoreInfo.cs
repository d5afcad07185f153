// Stand-in for the Soomla store: looks up the items given to SoomlaStore.Initialize.
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreInfo
	{
		private static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

		internal static void SetAssets(IStoreAssets storeAssets)
		{
			items.Clear();
			foreach (VirtualItem item in storeAssets.GetCurrencies())
				items[item.ItemId] = item;
			foreach (VirtualItem item in storeAssets.GetGoods())
				items[item.ItemId] = item;
			foreach (VirtualItem item in storeAssets.GetCurrencyPacks())
				items[item.ItemId] = item;
		}

		public static VirtualItem GetItemByItemId(string itemId)
		{
			VirtualItem item;
			// Unknown ids give null; Soomla throws VirtualItemNotFoundException.
			items.TryGetValue(itemId, out item);
			return item;
		}
	}
}
