using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CBManager : MonoBehaviour
{
	[System.Serializable]
	public class Config
	{
		public bool disabled;
		public string appId;
		public string appSignature;

		public override string ToString()
		{
			return string.Format ("[CBManager.Config: {0} \"{1}\" \"{2}\"]", disabled, appId, appSignature);
		}
	}

	private static CBManager _instance;
	private static CBSystem _system;

	public Config editor;
	public Config iOS;
	public Config android_google;
	public Config android_amazon;

	public CBManager ()
	{
	}

	public static CBManager instance
	{
		get { return _instance; }
	}

	public static CBSystem system
	{
		get { return _system; }
	}

	void Awake ()
	{
		// NOTE: Due to bug, ChartBoostAndroidManager must be instantiated before first frame.
		_instance = this;
		GameObject go = new GameObject ("ChartBoostAndroidManager");
		go.transform.parent = transform;
		go.AddComponent<ChartboostAndroidManager> ();
	}

	IEnumerator Start ()
	{
		string appId = null;
		string appSignature = null;
		Destroy (GetComponent<EditorCB> ());
		Config config;
#if UNITY_ANDROID
		config = AndroidUtils.isAmazonBuild ? android_amazon : android_google;
#elif UNITY_IPHONE
		config = iOS;
#else
		config = editor;
#endif
		if (config.disabled)
		{
			_system = gameObject.AddComponent<DummyCB> ();
		}
		else
		{
#if UNITY_ANDROID
			_system = gameObject.AddComponent<AndroidCB> ();
#elif UNITY_IPHONE
			_system = gameObject.AddComponent<iOSCB> ();
#else
			_system = gameObject.AddComponent<DummyCB> ();
#endif
			appId = config.appId;
			appSignature = config.appSignature;
		}
		_system.Init (appId, appSignature);
		yield return null;
	}
}
