// Stand-in for the Amazon GameCircle plug-in: the service is ready once initialised, nobody is
// signed in until a test signs in; the overlays asked for are kept.
using System.Collections.Generic;

public static class GameCircle
{
    public static bool initialised, signedIn;
    public static readonly List<string> shown = new();

    public static void init(bool supportsLeaderboards, bool supportsAchievements) { initialised = true; }

    public static bool isServiceReady() { return initialised; }

    public static bool isSignedIn() { return signedIn; }

    public static void showAchievementsOverlay() { shown.Add("achievements"); }

    public static void showLeaderboardsOverlay() { shown.Add("leaderboards"); }

    public static void Reset()
    {
        initialised = signedIn = false;
        shown.Clear();
    }
}
