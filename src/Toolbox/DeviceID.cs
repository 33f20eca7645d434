using System.Collections.Generic;
using System.Net.NetworkInformation;
using UnityEngine;

namespace Toolbox
{
	public static class DeviceID
	{
		public static List<string> MacAddresses = new List<string>();

		private static int _nextMacAddress;

		public static string GetID()
		{
			return SystemInfo.deviceUniqueIdentifier;
		}

		/// <summary>
		/// Fills MacAddresses from the network interfaces that are up and returns the first, or an
		/// empty string.
		/// </summary>
		public static string GetActiveMACAddresses()
		{
			MacAddresses.Clear();
			_nextMacAddress = 0;
			foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
			{
				string mac = ni.GetPhysicalAddress().ToString();
				if (ni.OperationalStatus == OperationalStatus.Up && mac.Length > 0)
				{
					MacAddresses.Add(mac);
				}
			}
			return MacAddresses.Count > 0 ? MacAddresses[0] : string.Empty;
		}

		/// <summary>
		/// The address after the last one handed out; an empty string once all are used.
		/// </summary>
		public static string GetNextMacAddress()
		{
			_nextMacAddress++;
			return _nextMacAddress < MacAddresses.Count ? MacAddresses[_nextMacAddress] : string.Empty;
		}
	}
}
