using System;

/// <summary>
/// A plain touch area of its own size; raises began and ended for the touch it holds.
/// </summary>
public class TouchBox : TouchTarget
{
	public Action<TouchBox, MyTouch> onTouchBegan;
	public Action<TouchBox, MyTouch> onTouchEnded;

	/// <summary>
	/// The touch that began here, until it ends; null otherwise.
	/// </summary>
	public MyTouch touch { get; private set; }

	protected override void OnDisable()
	{
		base.OnDisable();
		touch = null;
	}

	public override void TouchBegan(MyTouch touch)
	{
		this.touch = touch;
		if (onTouchBegan != null)
		{
			onTouchBegan(this, touch);
		}
	}

	public override void TouchEnded(MyTouch touch, bool over, bool fire)
	{
		if (this.touch != touch)
		{
			return;
		}
		this.touch = null;
		if (fire && onTouchEnded != null)
		{
			onTouchEnded(this, touch);
		}
	}
}
