using System;
using UnityEngine;

public class WeeklyChallenge : MonoBehaviour
{
	private static WeeklyChallenge _instance;
	public static WeeklyChallenge instance { get { return _instance; } }

	/// <summary>
	/// The completed week's index.
	/// </summary>
	public static Action<int> onCompleted;

	void Awake()
	{
		_instance = this;
	}
}
