/*
 * Keeps a platform's key-value text data (the wad) up to date from a remote bucket. Awake picks
 * the wad name and platform folder and parses any copy saved in persistent storage. BeginDownload
 * then fetches a small version file, and only when its number is greater than the saved copy's
 * version does it fetch and save the full wad. In every outcome, _wadDic ends as the freshest
 * dictionary available, or null if there is none, and _completed is set for WaitUntilCompleted to
 * poll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Toolbox;
using System;
using System.Text;

public class DataDownload : MonoBehaviour
{
	private static DataDownload _instance;

	public static DataDownload instance { get { return _instance; } }

	/// <summary>
	/// This turns true as soon as any dictionary is obtained, which can happen a frame before
	/// _completed is set.
	/// </summary>
	public bool isValid { get { return _wadDic != null; } }

	public string testBucketUrl;
	public string liveBucketUrl;
	public DataAsset dataAsset;
	/// <summary>
	/// Holds the parsed saved copy only until the download finishes, then it is cleared and _wadDic
	/// is kept.
	/// </summary>
	private Dictionary<string, string> _cachedWadDic;
	private Dictionary<string, string> _wadDic;
	private bool _completed;
	private string _wadName;
	private string _platform;
	private string _cacheFilePath;
	private Encoding _encoding = Encoding.UTF8;

	void Awake ()
	{
		_instance = this;
		DontDestroyOnLoad (gameObject);
		switch (UnityPlatform.id)
		{
			case UnityPlatform.Id.UNITY_IPHONE:
				_wadName = dataAsset.iOS.name;
				_platform = "ios";
				break;
			case UnityPlatform.Id.UNITY_ANDROID:
				_wadName = dataAsset.android.name;
				_platform = "android";
				break;
			case UnityPlatform.Id.UNITY_WP8:
				_wadName = dataAsset.wp8.name;
				_platform = "wp8";
				break;
			case UnityPlatform.Id.UNITY_STANDALONE_OSX:
				_wadName = dataAsset.osx == null ? dataAsset.iOS.name : dataAsset.osx.name;
				_platform = dataAsset.osx == null ? "ios" : "osx";
				break;
			case UnityPlatform.Id.UNITY_STANDALONE_WIN:
				_wadName = dataAsset.win == null ? dataAsset.iOS.name : dataAsset.win.name;
				_platform = dataAsset.win == null ? "ios" : "win";
				break;
		}
		// The cache file is named after the wad, inside persistentDataPath.
		_cacheFilePath = string.Format ("{0}/{1}", Application.persistentDataPath, _wadName);
		if (File.Exists (_cacheFilePath))
		{
			string wad = File.ReadAllText (_cacheFilePath, _encoding);
			_cachedWadDic = ParseWad (wad);
		}
		else
		{
		}
		testBucketUrl = testBucketUrl.Trim ();
		liveBucketUrl = liveBucketUrl.Trim ();
	}

	public void BeginDownload (bool isLive)
	{
		StartCoroutine (DownloadCR (isLive));
	}

	public IEnumerator WaitUntilCompleted ()
	{
		while (!_completed)
		{
			yield return null;
		}
		yield break;
	}

	public string GetVersion ()
	{
		if (_completed && isValid)
		{
			return GetVersion (_wadDic);
		}
		return null;
	}

	/// <summary>
	/// Before the download completes, or with no data, this gives 0, the same value as an
	/// unparsable version.
	/// </summary>
	public int GetVersionAsInt ()
	{
		if (_completed && isValid)
		{
			return GetVersionAsInt (_wadDic);
		}
		return 0;
	}

	public string GetText (string name)
	{
		string text = null;
		if (_wadDic.ContainsKey (name))
		{
			text = _wadDic[name];
		}
		return text;
	}

	private IEnumerator DownloadCR (bool isLive)
	{
		bool wait = true;
		int cachedDataVersion = 0;
		bool downloadWad = false;
		if (_cachedWadDic == null)
		{
		}
		else
		{
			// With no saved copy the saved version counts as 0, so any remote version above 0
			// triggers the full download.
			cachedDataVersion = GetVersionAsInt (_cachedWadDic);
		}
		string url = BuildUrl (_platform, _wadName, isLive, false);
		Download.BeginDownload (url, null, (bool success, WWW www, object context) =>
		{
			if (success)
			{
				// A reply that is not a number counts as no newer version.
				int dataVersion;
				int.TryParse (www.text, out dataVersion);
				if (dataVersion > cachedDataVersion)
				{
					downloadWad = true;
				}
				else
				{
					// When the remote version is not newer, the saved copy is kept, and it may be
					// null if none existed.
					_wadDic = _cachedWadDic;
				}
			}
			else
			{
				_wadDic = _cachedWadDic;
			}
			wait = false;
		});
		while (wait)
		{
			yield return null;
		}

		if (downloadWad)
		{
			wait = true;
			url = BuildUrl (_platform, _wadName, isLive, true);
			Download.BeginDownload (url, null, (bool success, WWW www, object context) =>
			{
				if (success)
				{
					string wad = www.text;
					_wadDic = ParseWad (wad);
					// The text is saved only after parsing it into _wadDic, so the next Awake
					// reads this newer version back.
					File.WriteAllText (_cacheFilePath, wad, _encoding);
				}
				else
				{
					// If the wad download fails, the saved copy is still used when one exists;
					// otherwise _wadDic stays null.
					if (_cachedWadDic != null)
					{
						_wadDic = _cachedWadDic;
					}
				}
				wait = false;
			});
		}
		// If no wad download was started, wait is already false and this loop passes at once.
		while (wait)
		{
			yield return null;
		}

		_completed = true;
		_cachedWadDic = null;
		yield break;
	}

	private string BuildUrl (string platform, string name, bool isLive, bool isWad)
	{
		// For example, Android with wad data on the test bucket and isWad false gives
		// testBucketUrl/data/android/data/test/dv.txt?dummy= followed by the current ticks. The
		// ticks make each request's URL different.
		string url = string.Format ("{0}/data/{1}/{2}/{3}/{4}.txt?dummy={5}", isLive ? liveBucketUrl : testBucketUrl, platform, name, isLive ? "live" : "test", isWad ? name : "dv", DateTime.Now.Ticks);
		return url;
	}

	private Dictionary<string, string> ParseWad (string wad)
	{
		Dictionary<string, string> dic = TextWad.ParseWad (wad, null, null);
		return dic;
	}

	private string GetVersion (Dictionary<string, string> dic)
	{
		string version = null;
		if (dic.ContainsKey ("version"))
		{
			version = dic["version"];
		}
		return version;
	}

	private int GetVersionAsInt (Dictionary<string, string> dic)
	{
		int dataVersion = 0;
		string version = GetVersion (dic);
		// A version that is not an integer leaves dataVersion at 0, since TryParse sets it to 0 on
		// failure.
		if (version != null && !int.TryParse (version, out dataVersion))
		{
		}
		return dataVersion;
	}
}
