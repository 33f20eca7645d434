using System;
using UnityEngine;

public class FuseboxxSystem : MonoBehaviour
{
	private static FuseboxxSystem _instance;
	public static FuseboxxSystem instance { get { return _instance; } }

	/// <summary>
	/// success, message.
	/// </summary>
	public static Action<bool, string> onRequestAd;
	public static Action onCloseAd;

	void Awake()
	{
		_instance = this;
	}

	public void RequestAd()
	{
		throw new NotImplementedException("services");
	}

	public void ShowAd()
	{
		throw new NotImplementedException("services");
	}
}
