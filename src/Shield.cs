using System;
using UnityEngine;

/// <summary>
/// The shield boost: used from the HUD while playing, it takes the next crash.
/// </summary>
public class Shield : MonoBehaviour
{
	private static Shield _instance;
	public static Shield instance { get { return _instance; } }

	public static Action onStateChanged;

	public bool isActive { get; private set; }

	/// <summary>
	/// One can be used: the player owns one and none is up.
	/// </summary>
	public bool isReady { get { return !isActive && GetCount() > 0; } }

	void Awake()
	{
		_instance = this;
		HudTab.onShieldActivated += OnShieldActivated;
		GameStateManager.onGameStateTransition += OnGameStateTransition;
	}

	public int GetCount()
	{
		return BoostsManager.instance.GetCount(BoostType.IndestructableCar);
	}

	private void OnShieldActivated()
	{
		if (!isReady || GameStateManager.state != GameState.Playing)
		{
			return;
		}
		BoostsManager.instance.DecreaseCount(BoostType.IndestructableCar, 1);
		PersistentData.instance.Save();
		CurrentGame.instance.shieldCount++;
		SetActive(true);
	}

	/// <summary>
	/// True when the shield was up and has taken the hit.
	/// </summary>
	public bool Absorb()
	{
		if (!isActive)
		{
			return false;
		}
		if (ShieldCrash.instance != null && ShieldCrash.instance.ps != null)
		{
			ShieldCrash.instance.ps.Play();
		}
		SetActive(false);
		return true;
	}

	private void OnGameStateTransition(GameStateTransition transition)
	{
		if (transition == GameStateTransition.Idle_To_Playing && isActive)
		{
			SetActive(false);
		}
	}

	private void SetActive(bool active)
	{
		isActive = active;
		if (onStateChanged != null)
		{
			onStateChanged();
		}
	}
}
