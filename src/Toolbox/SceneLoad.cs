/*
 * Starts additive scene loads through Unity's async API and reports on the latest one only; before
 * any load, isLoading is false and progress is 0.
 */
using UnityEngine;

namespace Toolbox
{
	/// <summary>
	/// One additive scene load at a time.
	/// </summary>
	public static class SceneLoad
	{
		private static AsyncOperation _operation;

		public static bool isLoading { get { return _operation != null && !_operation.isDone; } }

		public static float progress { get { return _operation != null ? _operation.progress : 0f; } }

		public static void BeginAsyncLoad(string sceneName)
		{
			_operation = Application.LoadLevelAdditiveAsync(sceneName);
		}
	}
}
