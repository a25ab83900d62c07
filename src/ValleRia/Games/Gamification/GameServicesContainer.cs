/*
 * The game services of the app (SW.GameServices): the clients by ID, and the leaderboards and
 * achievements managers. Events of the clients (their sign-in results) are passed on to the
 * container's own listeners, so callers can listen here without knowing the client.
 */
using System.Collections.Generic;
using ValleRia.Events;
using ValleRia.Logging;

namespace ValleRia.Games.Gamification
{
    /// <summary>
    /// Holds the <see cref="IGameService"/> clients and the leaderboards and achievements managers.
    /// </summary>
    public class GameServicesContainer : EventDispatcher, IEventReceiver
    {
        private readonly Dictionary<string, IGameService> m_services = new Dictionary<string, IGameService>();
        private readonly LeaderboardsContainer m_leaderboards = new LeaderboardsContainer();
        private readonly AchievementsContainer m_achievements = new AchievementsContainer();

        public GameServicesContainer()
        {
        }

        /// <summary>
        /// Adds a client, replacing the one of the same ID. A null client is ignored.
        /// </summary>
        public void AddManager(IGameService _service)
        {
            if (_service == null)
            {
                return;
            }
            IGameService previous;
            if (m_services.TryGetValue(_service.ID, out previous))
            {
                previous.RemoveListener(this);
            }
            m_services[_service.ID] = _service;
            _service.AddListener(this);
        }

        /// <summary>
        /// The client of the ID, or null when there is none.
        /// </summary>
        public IGameService GetManagerByID(string _id)
        {
            IGameService service;
            if (_id != null && m_services.TryGetValue(_id, out service))
            {
                return service;
            }
            Logger.Warning("No game service with ID " + _id);
            return null;
        }

        public LeaderboardsContainer Leaderboards
        {
            get { return m_leaderboards; }
        }

        public AchievementsContainer Achievements
        {
            get { return m_achievements; }
        }

        public void notify(Event _event)
        {
            DispatchEvent(_event);
        }
    }
}
