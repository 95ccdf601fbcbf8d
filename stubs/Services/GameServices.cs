// Stands in for the platform's game-services sign-in (leaderboard and achievements): each call
// is logged instead of being sent to the platform.
using UnityEngine;

public static class GameServices
{
    public static void ShowLeaderboard()
    {
        Debug.Log("GameServices: show leaderboard");
    }

    public static void ShowAchievements()
    {
        Debug.Log("GameServices: show achievements");
    }

    public static void ReportScore(string leaderboardId, long score)
    {
        Debug.Log(string.Format("GameServices: report score {0} to {1}", score, leaderboardId));
    }

    public static void UnlockAchievement(string achievementId)
    {
        Debug.Log(string.Format("GameServices: unlock achievement {0}", achievementId));
    }
}
