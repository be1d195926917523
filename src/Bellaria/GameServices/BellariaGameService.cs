/*
 * The game's one door to the platform game service: achievements and the leaderboard. Each call is
 * passed on to the Google Play plug-in's GooglePlayManager, which sends it when the player is
 * signed in. Achievements are incremental: the steps are added to the achievement's progress, and
 * the achievement's id is its AchieventType name.
 */
namespace Bellaria.GameServices
{
    public class BellariaGameService
    {
        /// <summary>
        /// The leaderboard of player levels.
        /// </summary>
        public const string LEADERBOARD_ID = "PlayerLevel";

        private static BellariaGameService _instance;

        public static BellariaGameService Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BellariaGameService();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Adds steps to the achievement's progress.
        /// </summary>
        /// <param name="achievement">Achievement.</param>
        /// <param name="steps">Steps to add.</param>
        public void OpenAchievement(AchieventType achievement, int steps)
        {
            GooglePlayManager.Instance.IncrementAchievement(achievement.ToString(), steps);
        }

        /// <summary>
        /// Posts the score to the leaderboard.
        /// </summary>
        /// <param name="score">Score.</param>
        public void PostToLeaderBoard(int score)
        {
            GooglePlayManager.Instance.SubmitScore(LEADERBOARD_ID, score);
        }
    }
}
