using System;
using UnityEngine;

public class Missions : MonoBehaviour
{
	private static Missions _instance;
	public static Missions instance { get { return _instance; } }

	/// <summary>
	/// index, skipped.
	/// </summary>
	public static Action<int, bool> onMissionCompleted;

	public static int NumMissionSets { get { return Config.missions.missionSetList.Count; } }

	public MissionSet missionSet { get { throw new NotImplementedException("missions and challenges"); } }

	void Awake()
	{
		_instance = this;
	}

	public int GetSetNumber()
	{
		throw new NotImplementedException("missions and challenges");
	}

	public bool IsMissionSetCompleted()
	{
		throw new NotImplementedException("missions and challenges");
	}

	public void GoToNextMissionSet()
	{
		throw new NotImplementedException("missions and challenges");
	}
}
