// Stand-in for the Play Game Services sign-in plug-in (a sign-in service is not rebuilt): it signs in a local
// player, records the achievements and leaderboard scores it is given, and prints what it shows.
using System;
using System.Collections.Generic;

public static class PlayGameServices
{
    static bool signedIn;
    public static List<string> achievements = new List<string>();
    public static Dictionary<string, long> scores = new Dictionary<string, long>();

    public static bool isSignedIn() { return signedIn; }

    public static void authenticate()
    {
        signedIn = true;
        Console.WriteLine("play services: signed in as local player");
    }

    public static void signOut()
    {
        signedIn = false;
        Console.WriteLine("play services: signed out");
    }

    public static void unlockAchievement(string achievementId, bool fullyUnlock)
    {
        if (!achievements.Contains(achievementId)) achievements.Add(achievementId);
        Console.WriteLine("play services: achievement unlocked " + achievementId);
    }

    public static void submitScore(string leaderboardId, long score)
    {
        scores[leaderboardId] = score;
        Console.WriteLine("play services: score " + score + " on " + leaderboardId);
    }

    public static void showAchievements()
    {
        Console.WriteLine("play services: achievements [" + string.Join(", ", achievements) + "]");
    }

    public static void showLeaderboards()
    {
        foreach (KeyValuePair<string, long> s in scores) Console.WriteLine("play services: leaderboard " + s.Key + " " + s.Value);
        if (scores.Count == 0) Console.WriteLine("play services: leaderboards empty");
    }
}
