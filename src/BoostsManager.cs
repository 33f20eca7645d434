/*
 * Reads and writes the four boost counts held in PersistentData.boosts, with one switch for
 * reading and one for writing, and keeps the last woken instance as a static singleton. Nothing
 * here saves, so callers save after a change.
 */
using UnityEngine;

/// <summary>
/// Boost counts, kept in the saved data; callers save.
/// </summary>
public class BoostsManager : MonoBehaviour
{
	private static BoostsManager _instance;
	public static BoostsManager instance { get { return _instance; } }

	void Awake()
	{
		_instance = this;
	}

	public int GetCount(BoostType type)
	{
		return Count(type);
	}

	public void IncreaseCount(BoostType type, int n)
	{
		SetCount(type, Count(type) + n);
	}

	/// <summary>
	/// Never below zero.
	/// </summary>
	public void DecreaseCount(BoostType type, int n)
	{
		// Example: a count of 2 lowered by 5 gives max(-3, 0) = 0.
		SetCount(type, Mathf.Max(Count(type) - n, 0));
	}

	private static int Count(BoostType type)
	{
		PersistentData.Boosts boosts = PersistentData.boosts;
		switch (type)
		{
			case BoostType.IndestructableCar:
				return boosts.indestructibleCar;
			case BoostType.MultiplierPlus5:
				return boosts.multiplierPlus5;
			case BoostType.MysteryBox:
				return boosts.mysteryBox;
			// Any value other than the first three, including a cast number out of range, reads
			// the nut doubler count; SetCount maps such values the same way.
			default:
				return boosts.nutDoubler;
		}
	}

	private static void SetCount(BoostType type, int count)
	{
		PersistentData.Boosts boosts = PersistentData.boosts;
		switch (type)
		{
			case BoostType.IndestructableCar:
				boosts.indestructibleCar = count;
				break;
			case BoostType.MultiplierPlus5:
				boosts.multiplierPlus5 = count;
				break;
			case BoostType.MysteryBox:
				boosts.mysteryBox = count;
				break;
			default:
				boosts.nutDoubler = count;
				break;
		}
	}
}
