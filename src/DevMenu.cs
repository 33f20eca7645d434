using UnityEngine;

/// <summary>
/// The test builds' developer menu; it sits on the menu's camera.
/// </summary>
public class DevMenu : MonoBehaviour
{
	private static DevMenu _instance;
	public static DevMenu instance { get { return _instance; } }

	public DevMenuItem itemPrefab;

	void Awake()
	{
		_instance = this;
	}
}
