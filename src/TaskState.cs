/// <summary>
/// Task life cycle; Finished and Killed are final, and the other states can still change.
/// </summary>
public enum TaskState
{
	Created,
	Running,
	Paused,
	Finished,
	Killed,
}
