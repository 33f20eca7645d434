using System;

public static class StringExtensions
{
	/// <summary>
	/// Throws when the text names no value of T.
	/// </summary>
	public static T ParseEnum<T>(this string s, bool ignoreCase) where T : struct
	{
		return (T)Enum.Parse(typeof(T), s, ignoreCase);
	}

	/// <summary>
	/// Ordinal and ignoring case; a null receiver matches only null.
	/// </summary>
	public static bool IsSameAs(this string a, string b)
	{
		return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
	}
}
