// Stand-in for the Soomla store: the events the store raises.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreEvents
	{
		public static event Action OnSoomlaStoreInitialized;
		public static event Action<bool> OnRestoreTransactionsFinished;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;

		internal static void RaiseSoomlaStoreInitialized()
		{
			if (OnSoomlaStoreInitialized != null)
				OnSoomlaStoreInitialized();
		}

		internal static void RaiseRestoreTransactionsFinished(bool success)
		{
			if (OnRestoreTransactionsFinished != null)
				OnRestoreTransactionsFinished(success);
		}

		internal static void RaiseMarketPurchaseCancelled(PurchasableVirtualItem item)
		{
			if (OnMarketPurchaseCancelled != null)
				OnMarketPurchaseCancelled(item);
		}

		internal static void RaiseMarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra)
		{
			if (OnMarketPurchase != null)
				OnMarketPurchase(item, payload, extra);
		}
	}
}
