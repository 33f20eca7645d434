/// <summary>
/// GameStateManager allows only these changes; each name must be two GameState names joined by
/// "_To_", because the manager builds it as a string.
/// </summary>
public enum GameStateTransition
{
	Idle_To_Playing,
	Playing_To_Paused,
	Paused_To_Resuming,
	Resuming_To_Playing,
	Playing_To_SaveMe,
	SaveMe_To_Resurrecting,
	Resurrecting_To_Playing,
	SaveMe_To_Ended,
	Playing_To_Ended,
	Playing_To_RestartingTutorial,
	RestartingTutorial_To_Playing,
	Ended_To_Idle,
}
