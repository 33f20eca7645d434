using FAA;
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FAAManager : MonoBehaviour
{
	[Serializable]
	public class Config
	{
		public bool disabled;
		public string key;
		public FAA.Ads ads;
		public bool analytics = true;


		public override string ToString ()
		{
			return string.Format ("[FAAManager.Config {0} \"{1}\" {2} {3}]", disabled, key, ads, analytics);
		}
	}

	private static FAAManager _instance;
	private static FAASystem _system;

	public Config editor;
	public Config iOS;

	public Config android;

	public Config wp8;

	public FAAManager ()
	{
	}

	public static FAAManager instance
	{
		get { return _instance; }
	}

	public static FAASystem system
	{
		get { return _system; }
	}

	void Awake ()
	{
		_instance = this;
	}

	IEnumerator Start ()
	{
		string key = null;
		FAA.Ads ads = FAA.Ads.None;
		bool analytics = true;
		Destroy (GetComponent<EditorFAA> ());
		Config config;
#if UNITY_ANDROID
		config = android;
#elif UNITY_IPHONE
		config = iOS;
#else
		config = editor;
#endif
		if (config.disabled)
		{
			_system = gameObject.AddComponent<DummyFAA> ();
		}
		else
		{
#if UNITY_ANDROID
			_system = gameObject.AddComponent<AndroidFAA> ();
#elif UNITY_IPHONE
			_system = gameObject.AddComponent<iOSFAA> ();
#else
			_system = gameObject.AddComponent<DummyFAA> ();
#endif
			key = config.key;
			ads = config.ads;
			analytics = config.analytics;
		}
		_system.Init (key, ads, analytics);
		yield return null;
	}
}
