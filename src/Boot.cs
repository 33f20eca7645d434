using System.Collections;
using UnityEngine;

/// <summary>
/// The boot scene's splash: waits for the data download, loads the main scene and goes once the
/// loading screen shows.
/// </summary>
public class Boot : MonoBehaviour
{
	private static Boot _instance;

	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	IEnumerator Start()
	{
		DataDownload.instance.BeginDownload(LiveOrTest.isLive);
		yield return StartCoroutine(DataDownload.instance.WaitUntilCompleted());
		Application.LoadLevel("Main");
	}

	public static void Finished()
	{
		if (_instance != null)
		{
			Object.Destroy(_instance.gameObject);
		}
	}
}
