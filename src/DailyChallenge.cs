using System;
using UnityEngine;

public class DailyChallenge : MonoBehaviour
{
	private static DailyChallenge _instance;
	public static DailyChallenge instance { get { return _instance; } }

	/// <summary>
	/// The completed day's index.
	/// </summary>
	public static Action<int> onCompleted;

	public int lastCompletedIndex { get { return PersistentData.dailyChallenge.lastCompletedIndex; } }

	void Awake()
	{
		_instance = this;
	}
}
