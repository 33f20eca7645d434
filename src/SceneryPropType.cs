/// <summary>
/// Scenery prop kinds; Dummy comes first, so it is the default value.
/// </summary>
public enum SceneryPropType
{
	Dummy,
	T1,
	T2,
}
