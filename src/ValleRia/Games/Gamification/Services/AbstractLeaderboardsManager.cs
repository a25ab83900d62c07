using ValleRia.Logging;

namespace ValleRia.Games.Gamification.Services
{
    /// <summary>
    /// Base of the leaderboards managers: checks the score, logs it and hands it to the service.
    /// </summary>
    public abstract class AbstractLeaderboardsManager
    {
        private readonly string m_serviceID;

        protected AbstractLeaderboardsManager(string _serviceID)
        {
            m_serviceID = _serviceID;
        }

        /// <summary>
        /// ID of the game service the leaderboards belong to.
        /// </summary>
        public string ServiceID
        {
            get { return m_serviceID; }
        }

        /// <summary>
        /// Submits a score to a leaderboard. Scores without a leaderboard ID are dropped.
        /// </summary>
        public void SubmitTo(string _leaderboardID, long _score)
        {
            if (string.IsNullOrEmpty(_leaderboardID))
            {
                Logger.Warning(this + ": no leaderboard ID, score " + _score + " not sent");
                return;
            }
            Logger.Info(this + ": submitting " + _score + " to " + _leaderboardID);
            SubmitScore(_leaderboardID, _score);
        }

        /// <summary>
        /// Shows the service's view of all leaderboards.
        /// </summary>
        public abstract void PresentRootOnScreen();

        protected abstract void SubmitScore(string _leaderboardID, long _score);

        public override string ToString()
        {
            return string.Format("[{0}: {1}]", GetType().Name, m_serviceID);
        }
    }
}
