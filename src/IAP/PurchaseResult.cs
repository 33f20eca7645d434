/*
 * How a purchase ended; IAPHelper handles Cancelled separately from Failed.
 */
namespace IAP
{
	public enum PurchaseResult
	{
		Succeeded,
		Cancelled,
		Failed,
	}
}
