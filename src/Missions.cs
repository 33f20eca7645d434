using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The current mission set, three missions from the mission table (data entry "missions"). At the
/// end of each run every open mission checks its metric from that run; a mission over several
/// games counts the games that hit it (in a row, when its rule says so). After the last set, that
/// set repeats.
/// </summary>
public class Missions : MonoBehaviour
{
	private static Missions _instance;
	public static Missions instance { get { return _instance; } }

	/// <summary>
	/// index, skipped.
	/// </summary>
	public static Action<int, bool> onMissionCompleted;

	public static int NumMissionSets { get { return Config.missions.missionSetList.Count; } }

	private MissionSet _missionSet;

	public MissionSet missionSet
	{
		get
		{
			if (_missionSet == null)
			{
				LoadMissionSet();
			}
			return _missionSet;
		}
	}

	void Awake()
	{
		_instance = this;
		GameStateManager.onGameStateTransition += OnGameStateTransition;
	}

	/// <summary>
	/// 1-based; it goes on counting while the last set repeats.
	/// </summary>
	public int GetSetNumber()
	{
		return PersistentData.missions.currentSet + PersistentData.missions.iteration + 1;
	}

	public bool IsMissionSetCompleted()
	{
		return Array.TrueForAll(missionSet.missions, m => m.completed);
	}

	/// <summary>
	/// Pays the set's prize (multiplier +1, or a special mystery box for the last set) and moves
	/// on to the next set.
	/// </summary>
	public void GoToNextMissionSet()
	{
		PersistentData.Missions saved = PersistentData.missions;
		if (GetSetNumber() >= NumMissionSets)
		{
			MysteryBoxReward.instance.Show(0, 1);
			saved.iteration++;
		}
		else
		{
			Multiplier.instance.Increment();
			saved.currentSet++;
		}
		saved.numSetsCompleted++;
		saved.progress = new int[3];
		saved.completed = new bool[3];
		PersistentData.instance.Save(true);
		LoadMissionSet();
	}

	public void CompleteMission(int index, bool skipped)
	{
		MissionSet.Mission mission = missionSet.missions[index];
		mission.completed = true;
		PersistentData.missions.completed[index] = true;
		if (onMissionCompleted != null)
		{
			onMissionCompleted(index, skipped);
		}
		Notification.instance.AddPendingNotification(NotificationType.MissionComplete, Text.Get(mission.desc1));
		if (IsMissionSetCompleted())
		{
			Notification.instance.AddPendingNotification(NotificationType.MissionSetComplete, Text.Get("mission_set_complete"), GetSetNumber() >= NumMissionSets ? "fridge" : "multiplier");
		}
	}

	private void LoadMissionSet()
	{
		var serializer = new XmlSerializer(typeof(MissionSet[]), new XmlRootAttribute("missionSets"));
		var sets = (MissionSet[])serializer.Deserialize(new System.IO.StringReader(Data.instance.GetText("missions")));
		int index = PersistentData.missions.currentSet;
		_missionSet = sets[index];
		for (int i = 0; i < _missionSet.missions.Length; ++i)
		{
			MissionSet.Mission mission = _missionSet.missions[i];
			mission.index = i;
			mission.completed = PersistentData.missions.completed[i];
			mission.skipCurrency = CurrencyType.Nuts;
			mission.skipCost = Config.missions.missionSetList[index].missionSkipCost;
		}
	}

	private void OnGameStateTransition(GameStateTransition transition)
	{
		if (transition != GameStateTransition.Playing_To_Ended && transition != GameStateTransition.SaveMe_To_Ended)
		{
			return;
		}
		foreach (MissionSet.Mission mission in missionSet.missions)
		{
			if (mission.completed)
			{
				continue;
			}
			var metric = (CurrentGameMetric)Enum.Parse(typeof(CurrentGameMetric), mission.type.ToString());
			bool hit = mission.IsTargetHit(CurrentGame.instance.GetMetric(metric));
			if (mission.gameCountRule != MissionGameCountRule.SeveralGames)
			{
				if (hit)
				{
					CompleteMission(mission.index, false);
				}
				continue;
			}
			int[] progress = PersistentData.missions.progress;
			if (hit)
			{
				progress[mission.index]++;
			}
			else if (mission.singleGameRepeatRule == MissionSingleGameRepeatRule.Consecutive)
			{
				progress[mission.index] = 0;
			}
			if (progress[mission.index] >= mission.numSingleGamesRequired)
			{
				CompleteMission(mission.index, false);
			}
		}
		PersistentData.instance.Save();
	}
}
