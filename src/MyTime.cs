using UnityEngine;

/// <summary>
/// The game's own clock: real time per frame, so it keeps running while a popup holds the time
/// scale at 0. A long frame counts as at most 0.1 s.
/// </summary>
public static class MyTime
{
	private const float MaxDeltaTime = 0.1f;

	private static int _frame = -1;
	private static float _realtime;
	private static float _deltaTime;

	public static float deltaTime
	{
		get
		{
			int frame = Time.frameCount;
			if (frame != _frame)
			{
				float now = Time.realtimeSinceStartup;
				// Frames in which nobody asked are averaged, so each frame still counts once.
				_deltaTime = _frame < 0 ? 0f : Mathf.Min((now - _realtime) / (frame - _frame), MaxDeltaTime);
				_frame = frame;
				_realtime = now;
			}
			return _deltaTime;
		}
	}

	public static float DeltaTime()
	{
		return deltaTime;
	}
}
