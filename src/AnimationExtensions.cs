/*
 * Extension methods on Unity's Animation. Pause and Resume set the speed of every state to 0 or 1,
 * Reset stops playback and restores speed 1, and Sample poses one clip at a given time.
 */
using UnityEngine;

public static class AnimationExtensions
{
	public static void Pause(this Animation animation)
	{
		foreach (AnimationState s in animation)
			s.speed = 0f;
	}


	public static void Resume(this Animation animation)
	{
		foreach (AnimationState s in animation)
			s.speed = 1f;
	}

	public static void Reset(this Animation animation)
	{
		animation.Stop();
		foreach (AnimationState s in animation)
			s.speed = 1f;
	}


	public static void Sample(this Animation animation, string clipName, float time, float weight = 1)
	{
		// The state is enabled only around animation.Sample(), so the pose is applied once and the
		// clip is left disabled afterwards.
		var animationState = animation[clipName];
		animationState.enabled = true;
		animationState.weight = weight;
		animationState.time = time;
		animation.Sample();
		animationState.enabled = false;
	}
}
