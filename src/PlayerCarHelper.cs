using UnityEngine;

/// <summary>
/// Puts the chosen car or driver mesh from the pool on the player's car.
/// </summary>
public static class PlayerCarHelper
{
	public static void SwapCar(PlayerCarId id)
	{
		CarGfx gfx = PlayerCar.instance.carGfx;
		gfx.carMesh = Swap(gfx, gfx.carMesh, PlayerMeshPool.instance.GetMesh(id));
	}

	public static void SwapDriver(PlayerCarDriverId id)
	{
		CarGfx gfx = PlayerCar.instance.carGfx;
		gfx.driverMesh = Swap(gfx, gfx.driverMesh, PlayerMeshPool.instance.GetMesh(id));
	}

	/// <summary>
	/// An id with no mesh keeps the current one.
	/// </summary>
	private static GameObject Swap(CarGfx gfx, GameObject current, GameObject mesh)
	{
		if (mesh == null || mesh == current)
		{
			return current;
		}
		if (current != null)
		{
			PlayerMeshPool.instance.ReturnMesh(current);
		}
		mesh.transform.parent = gfx.chassis;
		mesh.transform.localPosition = Vector3.zero;
		mesh.SetActive(true);
		return mesh;
	}

	public static int GetNumCarsOwned()
	{
		return PersistentData.garage.ownedCars.Count;
	}

	public static int GetNumDriversOwned()
	{
		return PersistentData.garage.ownedDrivers.Count;
	}
}
