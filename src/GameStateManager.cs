using System;
using UnityEngine;

/// <summary>
/// The run's state. A change is refused unless a transition from the current state to the new one
/// exists; the state is already new when listeners hear of it.
/// </summary>
public class GameStateManager : MonoBehaviour
{
	private static GameStateManager _instance;
	public static GameStateManager instance { get { return _instance; } }

	private static GameState _state = GameState.Idle;
	public static GameState state { get { return _state; } }

	public static Action<GameStateTransition> onGameStateTransition;

	void Awake()
	{
		_instance = this;
		_state = GameState.Idle;
	}

	public void ChangeState(GameState to)
	{
		string name = _state + "_To_" + to;
		if (!Enum.IsDefined(typeof(GameStateTransition), name))
		{
			return;
		}
		GameStateTransition transition = name.ParseEnum<GameStateTransition>(false);
		_state = to;
		if (onGameStateTransition != null)
		{
			onGameStateTransition(transition);
		}
	}
}
