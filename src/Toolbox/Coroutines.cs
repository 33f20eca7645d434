/*
 * Coroutine helpers for Unity. A lazily created surrogate object runs coroutines for code that has
 * no MonoBehaviour of its own. The routines wait, repeat an action over a duration, or run an
 * action afterwards. The time-based routines take an optional delta provider, so callers can
 * advance time by something other than Time.deltaTime.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Toolbox
{
	public static class Coroutines
	{
		private class Surrogate : MonoBehaviour
		{
		}

		private static MonoBehaviour _surrogate;

		/// <summary>
		/// A hidden object that lives across scenes and runs coroutines no other object owns.
		/// </summary>
		public static MonoBehaviour surrogate
		{
			get
			{
				// Unity's overloaded null check is also true for a destroyed component, so a
				// surrogate that was destroyed is replaced here.
				if (_surrogate == null)
				{
					var go = new GameObject("CoroutineSurrogate");
					UnityEngine.Object.DontDestroyOnLoad(go);
					_surrogate = go.AddComponent<Surrogate>();
				}
				return _surrogate;
			}
		}

		public static IEnumerator WaitForCoroutineThenDoAction(MonoBehaviour mono, IEnumerator routine, Action action)
		{
			yield return mono.StartCoroutine(routine);
			if (action != null)
			{
				action();
			}
		}

		/// <summary>
		/// Calls the action with t from 0 towards 1 each frame, then exactly once with 1. A null
		/// delta provider means Time.deltaTime.
		/// </summary>
		public static IEnumerator RepeatActionForDuration(float duration, Action<float> action, Func<float> deltaTime)
		{
			float time = 0f;
			while (time < duration)
			{
				// With duration 1 and a delta of 0.4, the action gets 0, 0.4 and 0.8. Time then
				// reaches 1.2, the loop ends, and the action gets 1. A duration of zero or less
				// skips the loop and gives only the final 1.
				action(Mathf.Clamp01(time / duration));
				time += deltaTime != null ? deltaTime() : Time.deltaTime;
				yield return null;
			}
			action(1f);
		}

		public static IEnumerator RepeatActionForDurationThenDoAction(float duration, Action<float> action, Action then, Func<float> deltaTime = null)
		{
			// The inner routine is stepped by hand instead of through StartCoroutine, so it needs
			// no MonoBehaviour and runs inside the caller's own coroutine.
			IEnumerator repeat = RepeatActionForDuration(duration, action, deltaTime);
			while (repeat.MoveNext())
			{
				yield return repeat.Current;
			}
			if (then != null)
			{
				then();
			}
		}

		public static IEnumerator WaitForSeconds(float seconds, Func<float> deltaTime)
		{
			float time = 0f;
			while (time < seconds)
			{
				// It yields before adding time, so a positive wait lasts at least one frame, while
				// zero or negative seconds return at once.
				yield return null;
				time += deltaTime != null ? deltaTime() : Time.deltaTime;
			}
		}

		public static IEnumerator WaitForFramesThenDoAction(int frames, Action action)
		{
			for (int i = 0; i < frames; ++i)
			{
				yield return null;
			}
			if (action != null)
			{
				action();
			}
		}

		public static IEnumerator UnloadUnusedAssets()
		{
			yield return Resources.UnloadUnusedAssets();
		}
	}
}
