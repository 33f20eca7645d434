/// <summary>
/// A tab with no behaviour beyond the base UITab lifecycle.
/// </summary>
public class DailyTab : UITab
{
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}

	public override void Show()
	{
		base.Show();
	}
}
