/// <summary>
/// Events raised through PlayerCar.onEvent; HitDeath is raised before the shield check.
/// </summary>
public enum PlayerCarEvent
{
	HitDeath,
}
