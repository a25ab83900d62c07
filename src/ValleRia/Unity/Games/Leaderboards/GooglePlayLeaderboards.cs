/*
 * Leaderboards manager registered under GooglePlayClient.SERVICE_ID that hands score submission
 * and the leaderboard screen straight to the GooglePlayHandler it was given, which makes the
 * Google Play Games calls.
 */
using ValleRia.Games.Gamification.Services;
using ValleRia.Unity.Games.Gamification;

namespace ValleRia.Unity.Games.Leaderboards
{
    /// <summary>
    /// Leaderboards manager for Google Play Games.
    /// </summary>
    public class GooglePlayLeaderboards : AbstractLeaderboardsManager
    {
        private readonly GooglePlayHandler m_handler;

        public GooglePlayLeaderboards(GooglePlayHandler _handler) : base(GooglePlayClient.SERVICE_ID)
        {
            m_handler = _handler;
        }

        public override void PresentRootOnScreen()
        {
            m_handler.ShowLeaderboards();
        }

        /// <summary>
        /// The score is forwarded as is; any filtering happens in the base class before this call.
        /// </summary>
        protected override void SubmitScore(string _leaderboardID, long _score)
        {
            m_handler.ReportScore(_leaderboardID, _score);
        }
    }
}
