/*
 * Passes each achievement call on to every manager added, in the order they were added. With no
 * managers, every call does nothing.
 */
using System.Collections.Generic;
using ValleRia.Games.Gamification.Services;

namespace ValleRia.Games.Gamification
{
    /// <summary>
    /// The achievements managers of the app (SW.GameServices.Achievements): progress and unlocks go
    /// to each.
    /// </summary>
    public class AchievementsContainer
    {
        private readonly List<AbstractAchievementsManager> m_managers = new List<AbstractAchievementsManager>();

        public void AddManager(AbstractAchievementsManager _manager)
        {
            // A null manager is dropped here, so the loops below never meet one. The same manager
            // added twice gets each call twice.
            if (_manager != null)
            {
                m_managers.Add(_manager);
            }
        }

        /// <summary>
        /// Reports progress of an achievement: _current of _total steps.
        /// </summary>
        public void SetProgress(string _achievementID, uint _current, uint _total)
        {
            // The values pass through unchecked: 5 of 3 reaches each manager as is.
            foreach (AbstractAchievementsManager manager in m_managers)
            {
                manager.SetProgress(_achievementID, _current, _total);
            }
        }

        public void Unlock(string _achievementID)
        {
            foreach (AbstractAchievementsManager manager in m_managers)
            {
                manager.Unlock(_achievementID);
            }
        }

        public void PresentAchievementsOnScreen()
        {
            foreach (AbstractAchievementsManager manager in m_managers)
            {
                manager.PresentAchievementsOnScreen();
            }
        }
    }
}
