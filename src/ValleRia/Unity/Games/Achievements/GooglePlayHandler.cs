using GooglePlayGames;
using ValleRia.Logging;

namespace ValleRia.Unity.Games.Achievements
{
    /// <summary>
    /// The Google Play Games calls for achievements.
    /// </summary>
    public class GooglePlayHandler
    {
        /// <summary>
        /// Reports the progress in percent; 100 unlocks the achievement.
        /// </summary>
        public void ReportProgress(string _achievementID, double _percent)
        {
            PlayGamesPlatform.Instance.ReportProgress(_achievementID, _percent, (bool _success) =>
            {
                if (!_success)
                {
                    Logger.Warning("Google Play Games did not take progress " + _percent + " for " + _achievementID);
                }
            });
        }

        public void ShowAchievements()
        {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
    }
}
