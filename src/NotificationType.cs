/// <summary>
/// The kinds of notification; Unknown comes first, so it is the default value.
/// </summary>
public enum NotificationType
{
	Unknown,
	DailyChallengeProgress,
	DailyChallengeComplete,
	MissionComplete,
	MissionSetComplete,
	MissionHint,
	WeeklyChallengeComplete,
	WeeklyChallengeProgress,
}
