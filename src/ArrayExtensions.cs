/*
 * Searches an array in order and returns the first element the predicate accepts, or default(T) if
 * none does.
 */
using System;

public static class ArrayExtensions
{
	public static T FindFirstOrDefault<T>(this T[] array, Func<T, bool> func)
	{
		for (int i = 0, len = array.Length; i < len; i++)
		{
			var e = array[i];
			if (func(e) == true)
				return e;
		}
		return default(T);
	}
}
