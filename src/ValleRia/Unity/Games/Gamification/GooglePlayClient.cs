/*
 * The Google Play Games sign-in client. AuthenticatePlayer starts the sign-in on the platform and
 * dispatches a GameServiceAuthResult when the platform answers; the player's ID, name, e-mail and
 * picture are read from the platform once signed in (U13GoogleAccountHelper builds its auth info
 * from them).
 */
using GooglePlayGames;
using ValleRia.Events;
using ValleRia.Games.Gamification;
using ValleRia.Logging;

namespace ValleRia.Unity.Games.Gamification
{
    /// <summary>
    /// <see cref="IGameService"/> for Google Play Games.
    /// </summary>
    public class GooglePlayClient : EventDispatcher, IGameService
    {
        /// <summary>
        /// This service's ID.
        /// </summary>
        public const string SERVICE_ID = "GooglePlayServices";

        public GooglePlayClient()
        {
        }

        public string ID
        {
            get { return SERVICE_ID; }
        }

        public bool IsAuthenticated()
        {
            return PlayGamesPlatform.Instance.IsAuthenticated();
        }

        public void AuthenticatePlayer()
        {
            Logger.Info(this + ": authenticating player");
            PlayGamesPlatform.Instance.Authenticate((bool _success) =>
            {
                Logger.Info(this + ": authentication " + (_success ? "succeeded, user " + UserID : "failed"));
                DispatchEvent(new GameServiceAuthResult(ID, _success));
            });
        }

        public void SignOut()
        {
            PlayGamesPlatform.Instance.SignOut();
        }

        /// <summary>
        /// The signed-in player's ID.
        /// </summary>
        public string UserID
        {
            get { return PlayGamesPlatform.Instance.GetUserId(); }
        }

        /// <summary>
        /// The signed-in player's e-mail, or null when the platform does not give it.
        /// </summary>
        public string GetUserEmail()
        {
            return PlayGamesPlatform.Instance.GetUserEmail();
        }

        public string GetDisplayName()
        {
            return PlayGamesPlatform.Instance.GetUserDisplayName();
        }

        /// <summary>
        /// URL of the player's picture, or null when there is none.
        /// </summary>
        public string GetUserImageURL()
        {
            return PlayGamesPlatform.Instance.GetUserImageUrl();
        }

        public override string ToString()
        {
            return "[GooglePlayClient]";
        }
    }
}
