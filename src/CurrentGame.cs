/*
 * Keeps the counters of the run in progress and zeroes them when play starts. While playing, it
 * adds whole seconds from frame time. When a run ends either way, it folds the run into the
 * lifetime records, pays the nuts and spanners into Currency and saves. Apart from the reset,
 * metric changes go through ChangeMetric, which raises onMetricChanged with the old and new
 * values.
 */
using System;
using UnityEngine;

/// <summary>
/// The metrics of the run in progress. The driving game reports through ChangeMetric; seconds tick
/// from game time while playing. The end of a run updates the lifetime figures and pays out the
/// nuts and spanners collected.
/// </summary>
public class CurrentGame : MonoBehaviour
{
	private static CurrentGame _instance;
	public static CurrentGame instance { get { return _instance; } }

	/// <summary>
	/// metric, from, to, context.
	/// </summary>
	public static Action<CurrentGameMetric, int, int, object> onMetricChanged;

	public int points;
	public int seconds;
	public int nuts;
	public int spannerCount;
	public int mysteryBoxCount;
	public int cogs;
	public int helmets;
	public bool plus5;
	public int shieldCount;
	public bool highScore;
	public bool dailyChallenge;
	public bool weeklyChallenge;

	/// <summary>
	/// Unrounded seconds of play; seconds holds the whole part reported so far.
	/// </summary>
	private float _time;

	void Awake()
	{
		_instance = this;
		GameStateManager.onGameStateTransition += OnGameStateTransition;
		HudTab.onPlus5Activated += OnPlus5Activated;
	}

	void Update()
	{
		if (GameStateManager.state == GameState.Playing)
		{
			_time += Time.deltaTime;
			// Example: with seconds at 3 and _time at 4.02, a delta of 1 is reported; a long frame
			// can report several seconds at once.
			if ((int)_time > seconds)
			{
				ChangeMetric(CurrentGameMetric.Seconds, (int)_time - seconds);
			}
		}
	}

	/// <summary>
	/// Nuts count double while the player owns a nut doubler.
	/// </summary>
	public void ChangeMetric(CurrentGameMetric metric, int delta, object context = null)
	{
		// Doubling happens before from and to are worked out, so listeners and totals both see the
		// doubled amount. Example: a delta of 5 with one doubler owned becomes 10.
		if (metric == CurrentGameMetric.Nuts && BoostsManager.instance.GetCount(BoostType.NutDoubler) > 0)
		{
			delta *= 2;
		}
		int from = Value(metric);
		int to = from + delta;
		switch (metric)
		{
			case CurrentGameMetric.Points:
				points = to;
				break;
			case CurrentGameMetric.Seconds:
				seconds = to;
				break;
			case CurrentGameMetric.Nuts:
				nuts = to;
				break;
			case CurrentGameMetric.Spanners:
				spannerCount = to;
				break;
			case CurrentGameMetric.MysteryBoxes:
				mysteryBoxCount = to;
				break;
			case CurrentGameMetric.Cogs:
				cogs = to;
				break;
			// Helmets and any other value land here, as in Value.
			default:
				helmets = to;
				break;
		}
		if (onMetricChanged != null)
		{
			onMetricChanged(metric, from, to, context);
		}
	}

	public int GetMetric(CurrentGameMetric metric)
	{
		return Value(metric);
	}

	private int Value(CurrentGameMetric metric)
	{
		switch (metric)
		{
			case CurrentGameMetric.Points:
				return points;
			case CurrentGameMetric.Seconds:
				return seconds;
			case CurrentGameMetric.Nuts:
				return nuts;
			case CurrentGameMetric.Spanners:
				return spannerCount;
			case CurrentGameMetric.MysteryBoxes:
				return mysteryBoxCount;
			case CurrentGameMetric.Cogs:
				return cogs;
			default:
				return helmets;
		}
	}

	private void OnPlus5Activated()
	{
		plus5 = true;
	}

	private void OnGameStateTransition(GameStateTransition transition)
	{
		switch (transition)
		{
			case GameStateTransition.Idle_To_Playing:
				// Assigned directly, so the reset raises no onMetricChanged.
				points = seconds = nuts = spannerCount = mysteryBoxCount = cogs = helmets = shieldCount = 0;
				plus5 = highScore = dailyChallenge = weeklyChallenge = false;
				_time = 0f;
				break;
			case GameStateTransition.Playing_To_Ended:
			// An ending from SaveMe and one straight from play both settle the run.
			case GameStateTransition.SaveMe_To_Ended:
				EndRun();
				break;
		}
	}

	private void EndRun()
	{
		PersistentData.Lifetime lifetime = PersistentData.lifetime;
		// Compared before maxScore is raised, so tying the record doesn't count as a high score.
		highScore = points > lifetime.maxScore;
		lifetime.games++;
		lifetime.maxScore = Mathf.Max(lifetime.maxScore, points);
		lifetime.maxSeconds = Mathf.Max(lifetime.maxSeconds, seconds);
		lifetime.maxNuts = Mathf.Max(lifetime.maxNuts, nuts);
		lifetime.totalNuts += nuts;
		// Nuts were already doubled as they were collected, so they are paid as counted.
		Currency.instance.IncreaseBy(CurrencyType.Nuts, nuts);
		Currency.instance.IncreaseBy(CurrencyType.Spanners, spannerCount);
		PersistentData.instance.Save(true);
	}
}
