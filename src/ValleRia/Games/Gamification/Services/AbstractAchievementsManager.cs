using ValleRia.Logging;

namespace ValleRia.Games.Gamification.Services
{
    /// <summary>
    /// Base of the achievements managers: turns steps into a percentage and hands progress and
    /// unlocks to the service.
    /// </summary>
    public abstract class AbstractAchievementsManager
    {
        private readonly string m_serviceID;

        protected AbstractAchievementsManager(string _serviceID)
        {
            m_serviceID = _serviceID;
        }

        /// <summary>
        /// ID of the game service the achievements belong to.
        /// </summary>
        public string ServiceID
        {
            get { return m_serviceID; }
        }

        /// <summary>
        /// Reports _current of _total steps; progress is capped at 100 percent.
        /// </summary>
        public void SetProgress(string _achievementID, uint _current, uint _total)
        {
            if (string.IsNullOrEmpty(_achievementID) || _total == 0)
            {
                Logger.Warning(this + ": invalid achievement progress " + _achievementID + " " + _current + "/" + _total);
                return;
            }
            double percent = 100d * _current / _total;
            if (percent > 100d)
            {
                percent = 100d;
            }
            ReportProgress(_achievementID, percent);
        }

        public void Unlock(string _achievementID)
        {
            if (string.IsNullOrEmpty(_achievementID))
            {
                Logger.Warning(this + ": no achievement ID to unlock");
                return;
            }
            ReportProgress(_achievementID, 100d);
        }

        /// <summary>
        /// Shows the service's view of the achievements.
        /// </summary>
        public abstract void PresentAchievementsOnScreen();

        /// <summary>
        /// Hands the progress (0 to 100; 100 unlocks) to the service.
        /// </summary>
        protected abstract void ReportProgress(string _achievementID, double _percent);

        public override string ToString()
        {
            return string.Format("[{0}: {1}]", GetType().Name, m_serviceID);
        }
    }
}
