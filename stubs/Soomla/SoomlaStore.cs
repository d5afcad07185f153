// Stand-in for the Soomla store: starting the store and restoring purchases (nothing is ever restored).
namespace Soomla.Store
{
	public static class SoomlaStore
	{
		public static bool Initialized { get; private set; }

		public static void Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.SetAssets(storeAssets);
			Initialized = true;
			StoreEvents.RaiseSoomlaStoreInitialized();
		}

		public static void RestoreTransactions()
		{
			StoreEvents.RaiseRestoreTransactionsFinished(false);
		}

		public static bool TransactionsAlreadyRestored()
		{
			return false;
		}
	}
}
