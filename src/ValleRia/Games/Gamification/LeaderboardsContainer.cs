using System.Collections.Generic;
using ValleRia.Games.Gamification.Services;

namespace ValleRia.Games.Gamification
{
    /// <summary>
    /// The leaderboards managers of the app (SW.GameServices.Leaderboards): a score goes to each.
    /// </summary>
    public class LeaderboardsContainer
    {
        private readonly List<AbstractLeaderboardsManager> m_managers = new List<AbstractLeaderboardsManager>();

        public void AddManager(AbstractLeaderboardsManager _manager)
        {
            if (_manager != null)
            {
                m_managers.Add(_manager);
            }
        }

        public void SubmitTo(string _leaderboardID, long _score)
        {
            foreach (AbstractLeaderboardsManager manager in m_managers)
            {
                manager.SubmitTo(_leaderboardID, _score);
            }
        }

        /// <summary>
        /// Shows the leaderboards of every manager.
        /// </summary>
        public void PresentRootOnScreen()
        {
            foreach (AbstractLeaderboardsManager manager in m_managers)
            {
                manager.PresentRootOnScreen();
            }
        }
    }
}
