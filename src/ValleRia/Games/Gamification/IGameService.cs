using ValleRia.Events;

namespace ValleRia.Games.Gamification
{
    /// <summary>
    /// A game service client (sign-in of the player on the platform's game network). The result of
    /// <see cref="AuthenticatePlayer"/> arrives as a <see cref="GameServiceAuthResult"/> event.
    /// </summary>
    public interface IGameService : IEventDispatcher
    {
        /// <summary>
        /// The service's ID, e.g. "GooglePlayServices".
        /// </summary>
        string ID { get; }

        bool IsAuthenticated();

        void AuthenticatePlayer();

        void SignOut();
    }
}
