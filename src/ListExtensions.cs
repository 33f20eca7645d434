/*
 * List helpers: an in-order first-match search that returns default(T) when nothing matches, and
 * an in-place swap of two indices, which throws for an index out of range.
 */
using System;
using System.Collections.Generic;

public static class ListExtensions
{
	public static T FindFirstOrDefault<T>(this List<T> list, Func<T, bool> func)
	{
		for (int i = 0, len = list.Count; i < len; i++)
		{
			var e = list[i];
			if (func(e) == true)
				return e;
		}
		return default(T);
	}


	public static void Swap<T>(this List<T> list, int indexA, int indexB)
	{
		var tmp = list[indexA];
		list[indexA] = list[indexB];
		list[indexB] = tmp;
	}
}
