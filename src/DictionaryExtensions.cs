/*
 * Adds an int to a string dictionary as its ToString text; a duplicate key throws, just as
 * Dictionary.Add does.
 */
using System.Collections.Generic;

public static class DictionaryExtensions
{
	public static void Add(this Dictionary<string, string> dic, string key, int val)
	{
		dic.Add(key, val.ToString());
	}
}
