/// <summary>
/// Driver ids; PlayerMeshPool finds each driver's mesh by the member's name.
/// </summary>
public enum PlayerCarDriverId
{
	Unknown,
	ComingSoon,
	Classic,
	Racer,
	Stripes,
	Flames,
	Checks,
	Gold,
}
