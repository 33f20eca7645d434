/// <summary>
/// The phases of a run: idle, playing, paused, resuming, save-me, resurrecting, restarting the
/// tutorial and ended.
/// </summary>
public enum GameState
{
	Idle,
	Playing,
	Paused,
	Resuming,
	SaveMe,
	Resurrecting,
	RestartingTutorial,
	Ended,
}
