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
		Count(type) += n;
	}

	/// <summary>
	/// Never below zero.
	/// </summary>
	public void DecreaseCount(BoostType type, int n)
	{
		Count(type) = Mathf.Max(Count(type) - n, 0);
	}

	private static ref int Count(BoostType type)
	{
		PersistentData.Boosts boosts = PersistentData.boosts;
		switch (type)
		{
			case BoostType.IndestructableCar:
				return ref boosts.indestructibleCar;
			case BoostType.MultiplierPlus5:
				return ref boosts.multiplierPlus5;
			case BoostType.MysteryBox:
				return ref boosts.mysteryBox;
			default:
				return ref boosts.nutDoubler;
		}
	}
}
