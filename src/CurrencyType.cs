/// <summary>
/// Two currencies; CurrentGame pays both into Currency when a run ends.
/// </summary>
public enum CurrencyType
{
	Nuts,
	Spanners,
}
