using UnityEngine;

/// <summary>
/// The music and sound switches, kept in the saved data.
/// </summary>
public class Settings : MonoBehaviour
{
	private static Settings _instance;
	public static Settings instance { get { return _instance; } }

	void Awake()
	{
		_instance = this;
	}

	public bool musicOn
	{
		get { return PersistentData.settings.musicOn; }
		set
		{
			PersistentData.settings.musicOn = value;
			PersistentData.instance.Save();
			if (MusicController.instance != null)
			{
				MusicController.instance.Apply();
			}
		}
	}

	/// <summary>
	/// SfxController reads it on every sound.
	/// </summary>
	public bool sfxOn
	{
		get { return PersistentData.settings.sfxOn; }
		set
		{
			PersistentData.settings.sfxOn = value;
			PersistentData.instance.Save();
		}
	}
}
