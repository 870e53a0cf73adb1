// Stand-in for the OpenFeint plug-in (leaderboards and achievements, a sign-in service). The user has
// never approved it and it is never online: submits, updates and the dashboard only write to the log.
using UnityEngine;

public static class OpenFeint
{
    public static bool hasUserApprovedFeint
    {
        get { return false; }
    }

    public static bool isOnline
    {
        get { return false; }
    }

    public static void SubmitHighScore(long score, string displayText, long leaderboardId, bool silently)
    {
        Debug.Log("[OpenFeint] not signed in, high score not sent: " + score + " (" + displayText + ") to leaderboard " + leaderboardId);
    }

    public static void UpdateAchievement(long achievementId, float percentComplete, bool showNotification)
    {
        Debug.Log("[OpenFeint] not signed in, achievement not sent: " + achievementId + " at " + percentComplete + "%");
    }

    public static void LaunchDashboardWithLeaderboardID(long leaderboardId)
    {
        Debug.Log("[OpenFeint] not signed in, no dashboard for leaderboard " + leaderboardId);
    }
}
