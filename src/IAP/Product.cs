/*
 * A store product's id, title, description, raw and formatted price, and currency symbol and code.
 */
namespace IAP
{
	public class Product
	{
		public string id;
		public string title;
		public string description;
		public string price;
		public string formattedPrice;
		public string currencySymbol;
		public string currencyCode;
	}
}
