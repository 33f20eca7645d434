using UnityEngine;

/// <summary>
/// Sound effects, clips indexed by AudioClipId, played only while the sound setting is on.
/// </summary>
public class SfxController : MonoBehaviour
{
	private static SfxController _instance;
	public static SfxController instance { get { return _instance; } }

	public AudioSource source;
	public AudioClip[] clips = new AudioClip[0];

	void Awake()
	{
		_instance = this;
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
		}
	}

	public void PlayOneShot(AudioClipId id)
	{
		if (Settings.instance.sfxOn && (int)id < clips.Length)
		{
			source.PlayOneShot(clips[(int)id]);
		}
	}
}
