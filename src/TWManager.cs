using System;
using System.Collections;
using UnityEngine;

public class TWManager : MonoBehaviour
{
	[Serializable]
	public class Config
	{
		public bool disabled;
		public string consumerKey;
		public string consumerSecret;
	}

	private static TWManager _instance;
	private static TWSystem _system;

	public Config android;

	public static TWManager instance { get { return _instance; } }

	public static TWSystem system { get { return _system; } }

	void Awake()
	{
		_instance = this;
	}

	IEnumerator Start()
	{
		string consumerKey = null;
		string consumerSecret = null;
		Config config = android;
		if (config.disabled)
		{
			_system = gameObject.AddComponent<DummyTW>();
		}
		else
		{
#if UNITY_ANDROID
			_system = gameObject.AddComponent<AndroidTW>();
#endif
			consumerKey = config.consumerKey;
			consumerSecret = config.consumerSecret;
		}
		_system.Init(consumerKey, consumerSecret);
		yield return null;
	}
}
