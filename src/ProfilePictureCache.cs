using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads the profile pictures of the player and of the friends in the score table, from
/// urlFormat with the player id in place of {0}.
/// </summary>
public class ProfilePictureCache : MonoBehaviour
{
	public class CachedPicture
	{
		public string playerId;
		public Texture2D texture;
	}

	private static ProfilePictureCache _instance;
	public static ProfilePictureCache instance { get { return _instance; } }

	/// <summary>
	/// success, picture.
	/// </summary>
	public static Action<bool, CachedPicture> onCached;

	public string urlFormat;

	private readonly Dictionary<string, CachedPicture> _pictures = new Dictionary<string, CachedPicture>();
	private readonly List<string> _requested = new List<string>();

	void Awake()
	{
		_instance = this;
		FacebookMe.onBecameValid += OnFacebookMeValid;
		ScoreTable.onTableUpdated += OnScoreTableUpdated;
	}

	/// <summary>
	/// Null until the picture has arrived.
	/// </summary>
	public CachedPicture FindCachedPicture(string playerId)
	{
		CachedPicture picture;
		return _pictures.TryGetValue(playerId, out picture) ? picture : null;
	}

	private void OnFacebookMeValid()
	{
		Cache(FacebookMe.instance.meResult.id);
	}

	private void OnScoreTableUpdated()
	{
		foreach (ScoreTable.TableEntry entry in ScoreTable.instance.tableEntryList)
		{
			Cache(entry.socialId);
		}
	}

	/// <summary>
	/// Each id is asked for once.
	/// </summary>
	private void Cache(string playerId)
	{
		if (string.IsNullOrEmpty(playerId) || _requested.Contains(playerId))
		{
			return;
		}
		_requested.Add(playerId);
		Toolbox.Download.BeginDownload(string.Format(urlFormat, playerId), playerId, (success, www, context) =>
		{
			var picture = new CachedPicture();
			picture.playerId = (string)context;
			if (success)
			{
				picture.texture = new Texture2D(2, 2);
				success = picture.texture.LoadImage(www.bytes);
			}
			if (success)
			{
				_pictures[picture.playerId] = picture;
			}
			else
			{
				_requested.Remove(picture.playerId);
			}
			if (onCached != null)
			{
				onCached(success, picture);
			}
		});
	}
}
