/*
 * Reads and writes each powerup's level in PersistentData.powerups, one field per type, and raises
 * onPowerupLevelChanged after each set. GetNextLevel checks the level against the config's level
 * count, which it gets through Powerups.
 */
using System;
using UnityEngine;

/// <summary>
/// Powerup levels, kept in the saved data. A level is a position in the powerup's config levels.
/// </summary>
public class PowerupManager : MonoBehaviour
{
	private static PowerupManager _instance;
	public static PowerupManager instance { get { return _instance; } }

	public static Action<PowerupType, int> onPowerupLevelChanged;

	void Awake()
	{
		_instance = this;
	}

	public int GetLevel(PowerupType type)
	{
		return Level(type);
	}

	/// <summary>
	/// Null at the last level.
	/// </summary>
	public int? GetNextLevel(PowerupType type)
	{
		int next = Level(type) + 1;
		// With three config levels the valid levels are 0 to 2, so level 2 gives 3, which is not
		// below 3, and the result is null.
		return next < Powerups.instance.GetPowerup(type).levels.Count ? next : (int?)null;
	}

	public void SetLevel(PowerupType type, int level)
	{
		PersistentData.Powerups powerups = PersistentData.powerups;
		switch (type)
		{
			case PowerupType.MegaNut:
				powerups.megaNut = level;
				break;
			case PowerupType.RocketRobin:
				powerups.rocketRobin = level;
				break;
			case PowerupType.Hoover:
				powerups.hoover = level;
				break;
			// MultiplierTimes2, and any other value, lands here; Level uses the same mapping, so
			// the two switches must change together.
			default:
				powerups.multiplierTimes2 = level;
				break;
		}
		if (onPowerupLevelChanged != null)
		{
			onPowerupLevelChanged(type, level);
		}
	}

	private static int Level(PowerupType type)
	{
		PersistentData.Powerups powerups = PersistentData.powerups;
		switch (type)
		{
			case PowerupType.MegaNut:
				return powerups.megaNut;
			case PowerupType.RocketRobin:
				return powerups.rocketRobin;
			case PowerupType.Hoover:
				return powerups.hoover;
			default:
				return powerups.multiplierTimes2;
		}
	}
}
