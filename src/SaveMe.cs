using UnityEngine;

/// <summary>
/// The revive offered after a crash. Its price in spanners is the config cost for the revives
/// already used this run; past the list the last cost repeats when unlimited, else none is offered.
/// </summary>
public class SaveMe : MonoBehaviour
{
	private static SaveMe _instance;
	public static SaveMe instance { get { return _instance; } }

	private int _uses;

	public bool canOffer
	{
		get
		{
			int[] costs = Config.saveMe.costs;
			return costs != null && costs.Length > 0 && (Config.saveMe.unlimited || _uses < costs.Length);
		}
	}

	public int cost
	{
		get
		{
			int[] costs = Config.saveMe.costs;
			return costs == null || costs.Length == 0 ? 0 : costs[Mathf.Min(_uses, costs.Length - 1)];
		}
	}

	void Awake()
	{
		_instance = this;
		HudTab.onSaveMeActivated += OnSaveMeActivated;
		GameStateManager.onGameStateTransition += OnGameStateTransition;
	}

	private void OnSaveMeActivated()
	{
		if (GameStateManager.state == GameState.SaveMe)
		{
			_uses++;
			GameStateManager.instance.ChangeState(GameState.Resurrecting);
			GameStateManager.instance.ChangeState(GameState.Playing);
		}
	}

	private void OnGameStateTransition(GameStateTransition transition)
	{
		if (transition == GameStateTransition.Idle_To_Playing)
		{
			_uses = 0;
		}
	}
}
