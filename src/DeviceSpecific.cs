/*
 * Static per-device quality switches. The static constructor fixes them to their defaults, with
 * only fadeUI true, and the private setters allow no change from outside this class.
 */
using UnityEngine;

public static class DeviceSpecific
{
	static DeviceSpecific()
	{
		isLowEndDevice = false;
		hd = false;
		fps30 = false;
		fadeUI = true;
		shortDrawDistance = false;
		reduceSceneryMeshes = false;
	}

	public static bool isLowEndDevice { get; private set; }
	public static bool hd { get; private set; }
	public static bool fps30 { get; private set; }
	public static bool fadeUI { get; private set; }
	public static bool shortDrawDistance { get; private set; }
	public static bool reduceSceneryMeshes { get; private set; }
}
