/*
 * Lets the Stig message show once a run. CanShowStigMessage answers true only on its first call
 * since startup or since the last Idle_To_Playing transition, and every call uses up that chance,
 * including the first.
 */
using UnityEngine;

/// <summary>
/// The Stig message shows once a run.
/// </summary>
public class Stig : MonoBehaviour
{
	private static Stig _instance;
	public static Stig instance { get { return _instance; } }

	private bool _shownThisRun;

	void Awake()
	{
		_instance = this;
		GameStateManager.onGameStateTransition += OnGameStateTransition;
	}

	public bool CanShowStigMessage()
	{
		bool can = !_shownThisRun;
		_shownThisRun = true;
		return can;
	}

	private void OnGameStateTransition(GameStateTransition transition)
	{
		if (transition == GameStateTransition.Idle_To_Playing)
		{
			_shownThisRun = false;
		}
	}
}
