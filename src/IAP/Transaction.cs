/*
 * One store transaction: product id, transaction id, receipt and quantity.
 */
namespace IAP
{
	public class Transaction
	{
		public string productId;
		public string transactionId;
		public string receipt;
		public int quantity;
	}
}
