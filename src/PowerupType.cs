/// <summary>
/// Powerup kinds; PowerupManager keeps each one's level in its own saved field.
/// </summary>
public enum PowerupType
{
	MegaNut,
	RocketRobin,
	Hoover,
	MultiplierTimes2,
}
