// Stand-in for the Google Play game services plug-in: nobody is signed in.

public static class PlayGameServices
{
    public static bool initialised;

    public static void init() { initialised = true; }

    public static bool isSignedIn() { return false; }

    public static void showAchievements() { }

    public static void showLeaderboard(string leaderboardId) { }

    public static void Reset()
    {
        initialised = false;
    }
}
