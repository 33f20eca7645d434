/*
 * Offsets a screen element vertically by 30 units while its screen shows or hides, lerping from or
 * to the Y position captured in Start.
 */
using UnityEngine;

public class OnShowAndHideScreen : MyMonoBehaviour
{
	public enum Movement
	{
		MoveFromBelow,
		MoveToBelow,
		MoveFromAbove,
		MoveToAbove,
	};

	public Movement showMovement = Movement.MoveFromAbove;
	public Movement hideMovement = Movement.MoveToBelow;

	private float _defaultLocalPositionY;
	private float _distance = 30.0f;

	protected override void Awake()
	{
		base.Awake();
	}

	private void Start()
	{
		// Captured only once, so calls made before Start lerp around 0, and later moves of the
		// element are not picked up.
		_defaultLocalPositionY = localPositionY;
	}

	public virtual void OnShowScreen(float t)
	{
		UpdateLocalPositionY(showMovement, t);
	}

	public virtual void OnHideScreen(float t)
	{
		UpdateLocalPositionY(hideMovement, t);
	}

	/// <summary>
	/// Mathf.Lerp clamps t to 0..1; with a default Y of 100, MoveFromAbove gives 130 at t = 0, 115
	/// at 0.5 and 100 at 1.
	/// </summary>
	private void UpdateLocalPositionY(Movement movement, float t)
	{
		switch (movement)
		{
			case Movement.MoveFromBelow:
				localPositionY = Mathf.Lerp(_defaultLocalPositionY - _distance, _defaultLocalPositionY, t);
				break;
			case Movement.MoveToBelow:
				localPositionY = Mathf.Lerp(_defaultLocalPositionY, _defaultLocalPositionY - _distance, t);
				break;
			case Movement.MoveFromAbove:
				localPositionY = Mathf.Lerp(_defaultLocalPositionY + _distance, _defaultLocalPositionY, t);
				break;
			case Movement.MoveToAbove:
				localPositionY = Mathf.Lerp(_defaultLocalPositionY, _defaultLocalPositionY + _distance, t);
				break;
		}
	}
}
