/// <summary>
/// The labels on a bank button: the item's title and quantity, a best-buy badge, and the store
/// price, or "..." until the store's products have arrived.
/// </summary>
public class BankButtonOverlay : MyMonoBehaviour
{
	public ConfigData_Shop_Category shopDataCategory;
	public ConfigData_Shop_Item shopDataItem;
	public SpriteMeshGlyphExt itemLabel;
	public SpriteMeshGlyphExt quantityLabel;
	public SpriteMeshGlyphExt costLabel;
	public SpriteMeshAtlasExt bestBuyIcon;

	private void Paint()
	{
		UIHelper.SetText(itemLabel, Text.Get(shopDataItem.title));
		UIHelper.SetText(quantityLabel, shopDataItem.quantity > 0 ? NumberHelper.Format(shopDataItem.quantity) : string.Empty);
		bestBuyIcon.visible = shopDataItem.bestBuy;
		IAP.Product product = ShopIAP.instance.FindProduct(shopDataItem.product);
		UIHelper.SetText(costLabel, product != null ? product.formattedPrice : "...");
	}

	private void UITab_Message_Show()
	{
		Paint();
	}

	private void UITab_Message_Refresh()
	{
		Paint();
	}
}
