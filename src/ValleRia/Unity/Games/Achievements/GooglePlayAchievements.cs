/*
 * Achievements manager registered under GooglePlayClient.SERVICE_ID that passes showing the
 * achievements screen and progress reports straight to the GooglePlayHandler it was given, which
 * makes the Google Play Games calls.
 */
using ValleRia.Games.Gamification.Services;
using ValleRia.Unity.Games.Gamification;

namespace ValleRia.Unity.Games.Achievements
{
    /// <summary>
    /// Achievements manager for Google Play Games.
    /// </summary>
    public class GooglePlayAchievements : AbstractAchievementsManager
    {
        private readonly GooglePlayHandler m_handler;

        public GooglePlayAchievements(GooglePlayHandler _handler) : base(GooglePlayClient.SERVICE_ID)
        {
            m_handler = _handler;
        }

        public override void PresentAchievementsOnScreen()
        {
            m_handler.ShowAchievements();
        }

        /// <summary>
        /// The percent goes on unchanged; any scaling or checks happen in the base class before
        /// this is called.
        /// </summary>
        protected override void ReportProgress(string _achievementID, double _percent)
        {
            m_handler.ReportProgress(_achievementID, _percent);
        }
    }
}
