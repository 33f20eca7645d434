/// <summary>
/// Three sound names, with the values 0, 1 and 2 in order.
/// </summary>
public enum AudioClipId
{
	BeatFriendScore,
	Resume321,
	ResumeGo,
}
