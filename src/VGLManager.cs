using System;
using System.Collections;
using UnityEngine;

public class VGLManager : MonoBehaviour
{
	[Serializable]
	public class Config
	{
		public bool disabled;
		public string appId;
	}

	private static VGLManager _instance;
	private static VGLSystem _system;

	public Config android;

	public static VGLManager instance { get { return _instance; } }

	public static VGLSystem system { get { return _system; } }

	void Awake()
	{
		_instance = this;
	}

	IEnumerator Start()
	{
		string appId = null;
		Config config = android;
		if (config.disabled)
		{
			_system = gameObject.AddComponent<DummyVGL>();
		}
		else
		{
#if UNITY_ANDROID
			_system = gameObject.AddComponent<AndroidVGL>();
#endif
			appId = config.appId;
		}
		_system.Init(appId);
		yield return null;
	}
}
