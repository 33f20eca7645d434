// Stand-in for the Google Play game services plug-in: nobody is signed in until a test signs in;
// the overlays asked for are kept.
using System.Collections.Generic;

public static class PlayGameServices
{
    public static bool initialised, signedIn;
    public static readonly List<string> shown = new();

    public static void init() { initialised = true; }

    public static bool isSignedIn() { return signedIn; }

    public static void showAchievements() { shown.Add("achievements"); }

    public static void showLeaderboard(string leaderboardId) { shown.Add("leaderboard " + leaderboardId); }

    public static void Reset()
    {
        initialised = signedIn = false;
        shown.Clear();
    }
}
