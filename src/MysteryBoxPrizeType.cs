/// <summary>
/// The kinds of prize a mystery box can grant, switched on by MysteryBoxReward.Give.
/// </summary>
public enum MysteryBoxPrizeType
{
	Nuts,
	Spanners,
	IndestructableCar,
	MultiplierPlus5,
	Driver,
}
