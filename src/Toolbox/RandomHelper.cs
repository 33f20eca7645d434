/*
 * Uniform pick: the int form of Random.Range excludes values.Length, so every index can come up.
 */
namespace Toolbox
{
	public static class RandomHelper
	{
		public static T RandomValue<T>(T[] values)
		{
			return values[UnityEngine.Random.Range(0, values.Length)];
		}
	}
}
