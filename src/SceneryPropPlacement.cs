/// <summary>
/// Where a scenery prop may stand; Center is the default value.
/// </summary>
public enum SceneryPropPlacement
{
	Center,
	Left,
	Right,
	LeftAndRight,
}
