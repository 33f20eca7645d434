/// <summary>
/// Car ids; PlayerMeshPool finds each car's mesh by the member's name.
/// </summary>
public enum PlayerCarId
{
	Unknown,
	ComingSoon,
	Hatchback,
	Roadster,
	Buggy,
	Van,
}
