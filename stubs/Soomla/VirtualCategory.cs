// Stand-in for the Soomla store: a group of goods (the game declares none).
namespace Soomla.Store
{
	public class VirtualCategory
	{
	}
}
