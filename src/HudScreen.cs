/*
 * Pushes the lhs and rhs anchors out by 1024 times the aspect ratio once in Start, so 1920x1080
 * places them at about -1820 and +1820.
 */
using UnityEngine;

public class HudScreen : UIScreen
{
	public Transform lhs;
	public Transform rhs;

	private float _edgeOffset;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();

		var ratio = (float)Screen.width / (float)Screen.height;
		_edgeOffset = 1024.0f * ratio;
		lhs.transform.SetLocalPositionX(-_edgeOffset);
		rhs.transform.SetLocalPositionX(_edgeOffset);
	}
}
