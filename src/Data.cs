/*
 * Looks up named text data. It prefers the set downloaded by DataDownload once that is valid, and
 * otherwise falls back to the TextAssets bundled for the current platform in dataAsset. A name
 * found in neither gives null.
 */
using UnityEngine;
using Toolbox;

public class Data : MonoBehaviour
{
	private static Data _instance;

	public static Data instance { get { return _instance; } }

	public DataAsset dataAsset;

	void Awake ()
	{
		_instance = this;
	}

	public string GetVersion ()
	{
		string version = null;
		// Only downloaded data carries a version, so with bundled data alone this returns null.
		if (DataDownload.instance != null && DataDownload.instance.isValid)
		{
			version = DataDownload.instance.GetVersion ();
		}
		return version;
	}

	public string GetText (string name)
	{
		string text = null;
		if (DataDownload.instance != null && DataDownload.instance.isValid)
		{
			text = DataDownload.instance.GetText (name);
		}
		if (text == null)
		{
			DataListAsset dl = null;
			// Standalone desktop builds use the iOS list when no osx or win list is assigned.
			switch (UnityPlatform.id)
			{
				case UnityPlatform.Id.UNITY_IPHONE:
					dl = dataAsset.iOS;
					break;
				case UnityPlatform.Id.UNITY_ANDROID:
					dl = dataAsset.android;
					break;
				case UnityPlatform.Id.UNITY_WP8:
					dl = dataAsset.wp8;
					break;
				case UnityPlatform.Id.UNITY_STANDALONE_OSX:
					dl = dataAsset.osx == null ? dataAsset.iOS : dataAsset.osx;
					break;
				case UnityPlatform.Id.UNITY_STANDALONE_WIN:
					dl = dataAsset.win == null ? dataAsset.iOS : dataAsset.win;
					break;
			}
			TextAsset ta = dl.GetTextAsset (name);
			if (ta != null)
			{
				text = ta.text;
			}
		}
		return text;
	}
}
