// Stand-in for the Soomla store: anything the store knows by item id.
namespace Soomla.Store
{
	public class VirtualItem
	{
		public string Name;
		public string Description;
		public string ItemId;

		public VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}
}
