using UnityEngine;

/// <summary>
/// The loading screen and its progress bar, whose x scale is the progress from 0 to 1.
/// </summary>
public class Loading : MonoBehaviour
{
	private static Loading _instance;
	public static Loading instance { get { return _instance; } }

	public GameObject root;
	public Transform bar;

	public float progress { get; private set; }

	void Awake()
	{
		_instance = this;
	}

	public void Show()
	{
		root.SetActive(true);
		SetProgress(0f);
	}

	public void SetProgress(float p)
	{
		progress = p;
		bar.SetLocalScaleX(p);
	}

	/// <summary>
	/// Completes the bar and removes the loading screen.
	/// </summary>
	public static void Finished()
	{
		if (_instance != null)
		{
			_instance.SetProgress(1f);
			Object.Destroy(_instance.gameObject);
		}
	}
}
