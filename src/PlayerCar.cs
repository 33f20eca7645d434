using System;
using UnityEngine;

/// <summary>
/// The player's car. The driving game reports a crash through Crash.
/// </summary>
public class PlayerCar : MyMonoBehaviour
{
	private static PlayerCar _instance;
	public static PlayerCar instance { get { return _instance; } }

	public static Action<PlayerCarEvent> onEvent;

	public CarGfx carGfx;

	private Vector3 _startLocalPosition;

	protected override void Awake()
	{
		base.Awake();

		_instance = this;
		_startLocalPosition = localPosition;
	}

	public void DoReset()
	{
		Vector3 p = localPosition;
		p.y = _startLocalPosition.y;
		localPosition = p;
		carGfx.DoReset();
	}

	/// <summary>
	/// HitDeath is raised first, so listeners see whether the shield was up. The shield takes the
	/// hit; in the tutorial the run restarts; otherwise Save Me is offered when it can be, else the
	/// run ends.
	/// </summary>
	public void Crash()
	{
		if (GameStateManager.state != GameState.Playing)
		{
			return;
		}
		if (onEvent != null)
		{
			onEvent(PlayerCarEvent.HitDeath);
		}
		if (Shield.instance.Absorb())
		{
			return;
		}
		if (Tutorial.instance.isActive)
		{
			GameStateManager.instance.ChangeState(GameState.RestartingTutorial);
			GameStateManager.instance.ChangeState(GameState.Playing);
		}
		else
		{
			GameStateManager.instance.ChangeState(SaveMe.instance.canOffer ? GameState.SaveMe : GameState.Ended);
		}
	}
}
