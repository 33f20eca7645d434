using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cars and drivers from the config, which of them the player owns and which are selected.
/// </summary>
public class Garage : MonoBehaviour
{
	private static Garage _instance;
	public static Garage instance { get { return _instance; } }

	/// <summary>
	/// Raised when a driver becomes owned.
	/// </summary>
	public static Action<PlayerCarDriverId> onSetDriverOwned;

	void Awake()
	{
		_instance = this;
	}

	public List<ConfigData_Garage_Item> GetItems(GarageItemType type)
	{
		return type == GarageItemType.Car ? Config.garage.carList : Config.garage.driverList;
	}

	public bool IsCarOwned(PlayerCarId id)
	{
		return PersistentData.garage.ownedCars.Contains((int)id);
	}

	public bool IsDriverOwned(PlayerCarDriverId id)
	{
		return PersistentData.garage.ownedDrivers.Contains((int)id);
	}

	public void SetCarOwned(PlayerCarId id)
	{
		if (!IsCarOwned(id))
		{
			PersistentData.garage.ownedCars.Add((int)id);
		}
	}

	public void SetDriverOwned(PlayerCarDriverId id)
	{
		if (!IsDriverOwned(id))
		{
			PersistentData.garage.ownedDrivers.Add((int)id);
			if (onSetDriverOwned != null)
			{
				onSetDriverOwned(id);
			}
		}
	}

	public void SelectCar(PlayerCarId id)
	{
		PersistentData.garage.selectedCar = (int)id;
	}

	public void SelectDriver(PlayerCarDriverId id)
	{
		PersistentData.garage.selectedDriver = (int)id;
	}

	/// <summary>
	/// Items that are not coming soon.
	/// </summary>
	public int GetNumCarsAvailable()
	{
		return Config.garage.carList.FindAll(item => !item.comingSoon).Count;
	}

	public int GetNumDriversAvailable()
	{
		return Config.garage.driverList.FindAll(item => !item.comingSoon).Count;
	}
}
