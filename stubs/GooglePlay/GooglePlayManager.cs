// Stand-in for the Google Play plug-in's GooglePlayManager (achievements and leaderboards): nothing is sent anywhere; it keeps what it was given.
using System.Collections.Generic;

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    /// <summary>
    /// The steps each achievement was incremented by, added up, by achievement id.
    /// </summary>
    public Dictionary<string, int> achievementSteps = new Dictionary<string, int>();

    /// <summary>
    /// The last score submitted to each leaderboard, by leaderboard id.
    /// </summary>
    public Dictionary<string, long> leaderboardScores = new Dictionary<string, long>();

    public void IncrementAchievement(string achievementId, int numSteps)
    {
        int steps;
        achievementSteps.TryGetValue(achievementId, out steps);
        achievementSteps[achievementId] = steps + numSteps;
    }

    public void SubmitScore(string leaderboardId, long score)
    {
        leaderboardScores[leaderboardId] = score;
    }
}
