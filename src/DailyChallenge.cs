using System;
using UnityEngine;

/// <summary>
/// Today's challenge is the day of the config after those completed: cogs collected in runs add up
/// to its target, then its prize is paid (nuts now; a mystery box on the score screen). It can be
/// completed once a calendar day.
/// </summary>
public class DailyChallenge : MonoBehaviour
{
	private static DailyChallenge _instance;
	public static DailyChallenge instance { get { return _instance; } }

	/// <summary>
	/// The completed day's index.
	/// </summary>
	public static Action<int> onCompleted;

	public int lastCompletedIndex { get { return PersistentData.dailyChallenge.lastCompletedIndex; } }

	private int dayIndex { get { return PersistentData.dailyChallenge.numCompleted % Config.dailyChallenge.dayList.Count; } }

	private static string today { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }

	void Awake()
	{
		_instance = this;
		CurrentGame.onMetricChanged += OnMetricChanged;
		GameStateManager.onGameStateTransition += OnGameStateTransition;
	}

	private void OnMetricChanged(CurrentGameMetric metric, int from, int to, object context)
	{
		PersistentData.DailyChallenge saved = PersistentData.dailyChallenge;
		if (metric != CurrentGameMetric.Cogs || saved.lastCompletedDate == today)
		{
			return;
		}
		saved.cogsCollected += to - from;
		ConfigData_DailyChallenge_Day day = Config.dailyChallenge.dayList[dayIndex];
		if (saved.cogsCollected < day.cogs)
		{
			return;
		}
		int index = dayIndex;
		saved.numCompleted++;
		saved.lastCompletedIndex = index;
		saved.lastCompletedDate = today;
		saved.cogsCollected = 0;
		CurrentGame.instance.dailyChallenge = true;
		string nuts = null;
		if (day.prize == DailyChallengePrize.Nuts)
		{
			Currency.instance.IncreaseBy(CurrencyType.Nuts, day.quantity);
			nuts = day.quantity.ToString();
		}
		Notification.instance.AddPendingNotification(NotificationType.DailyChallengeComplete, null, nuts);
		if (onCompleted != null)
		{
			onCompleted(index);
		}
		PersistentData.instance.Save(true);
	}

	private void OnGameStateTransition(GameStateTransition transition)
	{
		PersistentData.DailyChallenge saved = PersistentData.dailyChallenge;
		if ((transition == GameStateTransition.Playing_To_Ended || transition == GameStateTransition.SaveMe_To_Ended)
			&& CurrentGame.instance.cogs > 0 && saved.lastCompletedDate != today)
		{
			Notification.instance.AddPendingNotification(NotificationType.DailyChallengeProgress,
				Text.Get("daily_challenge_progress", saved.cogsCollected, Config.dailyChallenge.dayList[dayIndex].cogs));
		}
	}
}
