/// <summary>
/// Which garage list an item comes from: cars or drivers.
/// </summary>
public enum GarageItemType
{
	Car,
	Driver,
}
