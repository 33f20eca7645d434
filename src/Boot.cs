using UnityEngine;

/// <summary>
/// The boot scene's splash: starts the data download and goes once the loading screen shows.
/// </summary>
public class Boot : MonoBehaviour
{
	private static Boot _instance;

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		if (DataDownload.instance != null)
		{
			DataDownload.instance.BeginDownload(LiveOrTest.isLive);
		}
	}

	public static void Finished()
	{
		if (_instance != null)
		{
			Object.Destroy(_instance.gameObject);
		}
	}
}
