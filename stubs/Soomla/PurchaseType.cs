// Stand-in for the Soomla store: how an item is paid for.
namespace Soomla.Store
{
	public class PurchaseType
	{
	}
}
