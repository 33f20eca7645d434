/// <summary>
/// Keys for shop categories, matched against each config category's id by Shop.
/// </summary>
public enum ShopCategoryId
{
	BankSpecial,
	Nuts,
	Spanners,
	BoostsSpecial,
	SingleUse,
	Powerups,
}
