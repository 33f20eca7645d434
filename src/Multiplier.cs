using System;
using UnityEngine;

/// <summary>
/// The score multiplier: a saved level from 1, plus 5 for the rest of a run once the +5 boost is
/// used.
/// </summary>
public class Multiplier : MonoBehaviour
{
	private static Multiplier _instance;
	public static Multiplier instance { get { return _instance; } }

	public static Action<int, int> onChanged;

	private int _runBonus;

	void Awake()
	{
		_instance = this;
		HudTab.onPlus5Activated += OnPlus5Activated;
		GameStateManager.onGameStateTransition += OnGameStateTransition;
	}

	public int GetCurrent()
	{
		return PersistentData.misc.multiplier + _runBonus;
	}

	/// <summary>
	/// One, plus one for each multiplier item in the garage and each mission set before the last.
	/// </summary>
	public int GetMax()
	{
		return 1 + Config.garage.items.FindAll(item => item.multiplier).Count + Missions.NumMissionSets - 1;
	}

	public void Increment()
	{
		int from = GetCurrent();
		PersistentData.misc.multiplier++;
		RaiseChanged(from);
	}

	private void OnPlus5Activated()
	{
		int from = GetCurrent();
		_runBonus = 5;
		RaiseChanged(from);
	}

	private void OnGameStateTransition(GameStateTransition transition)
	{
		if (transition == GameStateTransition.Idle_To_Playing && _runBonus != 0)
		{
			int from = GetCurrent();
			_runBonus = 0;
			RaiseChanged(from);
		}
	}

	private void RaiseChanged(int from)
	{
		if (onChanged != null)
		{
			onChanged(from, GetCurrent());
		}
	}
}
