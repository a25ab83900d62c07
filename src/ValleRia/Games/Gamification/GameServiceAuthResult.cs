/*
 * Records which game service ended a sign-in and whether it worked. GameServicesContainer passes
 * it on to its own listeners.
 */
using ValleRia.Events;

namespace ValleRia.Games.Gamification
{
    /// <summary>
    /// Dispatched by an <see cref="IGameService"/> when a sign-in attempt ends.
    /// </summary>
    public class GameServiceAuthResult : Event
    {
        public const string EVENT_ID = "GameServiceAuthResult";

        public readonly string ServiceID;
        public readonly bool Success;

        /// <summary>
        /// base(EVENT_ID) sets type, so an FSM transition declared with On(EVENT_ID) is taken on
        /// this event.
        /// </summary>
        public GameServiceAuthResult(string _serviceID, bool _success) : base(EVENT_ID)
        {
            ServiceID = _serviceID;
            Success = _success;
        }

        public override string ToString()
        {
            return string.Format("[GameServiceAuthResult: ServiceID={0}, Success={1}]", ServiceID, Success);
        }
    }
}
