// Stand-in for the Soomla store: a market product and its price.
namespace Soomla.Store
{
	public class MarketItem
	{
		public string ProductId;
		public double Price;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}

		// The price as the market would show it, e.g. "$0.99".
		public string MarketPriceAndCurrency
		{
			get { return "$" + Price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); }
		}
	}
}
