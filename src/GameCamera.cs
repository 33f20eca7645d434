using UnityEngine;

public class GameCamera : MyMonoBehaviour
{
	private static GameCamera _instance;
	public static GameCamera instance { get { return _instance; } }

	private Vector3 _startLocalPosition;

	protected override void Awake()
	{
		base.Awake();

		_instance = this;
		_startLocalPosition = localPosition;
	}

	/// <summary>
	/// Back to its start position; snap is accepted for the callers' sake, the move is always at once.
	/// </summary>
	public void DoReset(bool snap)
	{
		localPosition = _startLocalPosition;
	}
}
