using System.Collections;
using UnityEngine;

/// <summary>
/// The music: silent while muted for an ad or while the music setting is off.
/// </summary>
public class MusicController : MonoBehaviour
{
	private static MusicController _instance;
	public static MusicController instance { get { return _instance; } }

	public AudioSource source;

	private bool _muted;

	void Awake()
	{
		_instance = this;
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
		}
	}

	IEnumerator Start()
	{
		yield return StartCoroutine(PersistentData.instance.WaitForLoad());
		source.loop = true;
		source.Play();
		Apply();
	}

	public void Mute()
	{
		_muted = true;
		Apply();
	}

	public void Unmute()
	{
		_muted = false;
		Apply();
	}

	public void Apply()
	{
		source.mute = _muted || !Settings.instance.musicOn;
	}
}
