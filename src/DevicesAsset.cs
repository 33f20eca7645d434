/*
 * A scriptable asset that lists known devices. When enabled, it picks the entry for the running
 * platform whose id equals the device name or, failing that, the unique identifier. It records
 * both system values on that entry and exposes it as currentDevice, which IsCurrentDeviceTest
 * reads.
 */
using System;
using System.Linq;
using UnityEngine;

public class DevicesAsset : MyScriptableObject
{
	[Serializable]
	public class Device
	{
		public string name;
		public RuntimePlatform platform;
		public string id;
		public bool isTestDevice = true;

		public string deviceUniqueIdentifier { get; set; }
		public string deviceName { get; set; }
		public string advertisingIdentifier { get; set; }
		public string vendorIdentifier { get; set; }
	}
	public Device[] devices;

	public Device currentDevice { get; private set; }


	protected override void OnEnable()
	{
		base.OnEnable();

		// Initialize device unique id
		var q = devices
				.Where(d => d.platform == Application.platform);
		// Find matching using deviceName set by Unity
		var d = q.FirstOrDefault(i => string.CompareOrdinal(i.id, SystemInfo.deviceName) == 0);
		// Find matching using device unique identifier
		if (d == null)
			d = q.FirstOrDefault(i => string.CompareOrdinal(i.id, SystemInfo.deviceUniqueIdentifier) == 0);
		// When no entry matches, currentDevice is null and IsCurrentDeviceTest returns false.
		if (d != null)
		{
			d.deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
			d.deviceName = SystemInfo.deviceName;
		}
		currentDevice = d;
	}


	public bool IsCurrentDeviceTest()
	{
		return currentDevice != null && currentDevice.isTestDevice;
	}
}
