/// <summary>
/// ShopIAP's product request: NotRequested by default, then Requesting, then ProductsAvailable or
/// Failed.
/// </summary>
public enum ShopIAPCacheState
{
	NotRequested,
	Requesting,
	ProductsAvailable,
	Failed,
}
