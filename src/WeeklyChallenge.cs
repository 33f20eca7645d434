using System;
using UnityEngine;

/// <summary>
/// Each week from the config's start date has a helmet target; helmets collected in that week's
/// runs add up to it. Completing it earns a special mystery box on the score screen.
/// </summary>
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
		CurrentGame.onMetricChanged += OnMetricChanged;
		GameStateManager.onGameStateTransition += OnGameStateTransition;
	}

	/// <summary>
	/// Whole weeks since the start, wrapping round the config's weeks; -1 before the start.
	/// </summary>
	public int GetWeekIndex(DateTime date)
	{
		ConfigData_WeeklyChallenge config = Config.weeklyChallenge;
		var start = new DateTime(config.year, config.month, config.day, config.hour, config.minute, config.second);
		if (date < start)
		{
			return -1;
		}
		return (int)((date - start).TotalDays / 7) % config.weekList.Count;
	}

	private void OnMetricChanged(CurrentGameMetric metric, int from, int to, object context)
	{
		PersistentData.WeeklyChallenge saved = PersistentData.weeklyChallenge;
		int week = GetWeekIndex(DateTime.Now);
		if (metric != CurrentGameMetric.Helmets || week < 0 || saved.completedWeek == week)
		{
			return;
		}
		if (saved.week != week)
		{
			saved.week = week;
			saved.helmetsCollected = 0;
		}
		saved.helmetsCollected += to - from;
		if (saved.helmetsCollected < Config.weeklyChallenge.weekList[week].helmets)
		{
			return;
		}
		saved.completedWeek = week;
		saved.numCompleted++;
		CurrentGame.instance.weeklyChallenge = true;
		Notification.instance.AddPendingNotification(NotificationType.WeeklyChallengeComplete, null);
		if (onCompleted != null)
		{
			onCompleted(week);
		}
		PersistentData.instance.Save(true);
	}

	private void OnGameStateTransition(GameStateTransition transition)
	{
		PersistentData.WeeklyChallenge saved = PersistentData.weeklyChallenge;
		int week = GetWeekIndex(DateTime.Now);
		if ((transition == GameStateTransition.Playing_To_Ended || transition == GameStateTransition.SaveMe_To_Ended)
			&& CurrentGame.instance.helmets > 0 && week >= 0 && saved.completedWeek != week)
		{
			Notification.instance.AddPendingNotification(NotificationType.WeeklyChallengeProgress,
				Text.Get("weekly_challenge_progress", saved.helmetsCollected, Config.weeklyChallenge.weekList[week].helmets));
		}
	}
}
