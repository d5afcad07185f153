// Stand-in for the Soomla store: a good (not a currency pack).
namespace Soomla.Store
{
	public class VirtualGood : PurchasableVirtualItem
	{
		public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}
}
