using System.Globalization;

public static class NumberHelper
{
	/// <summary>
	/// Thousands separated by commas, e.g. 12345 gives "12,345".
	/// </summary>
	public static string Format(int n)
	{
		return n.ToString("#,0", CultureInfo.InvariantCulture);
	}
}
