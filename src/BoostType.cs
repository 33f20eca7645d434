/// <summary>
/// Four boost kinds; BoostsManager maps each one to a saved count field.
/// </summary>
public enum BoostType
{
	IndestructableCar,
	MultiplierPlus5,
	MysteryBox,
	NutDoubler,
}
