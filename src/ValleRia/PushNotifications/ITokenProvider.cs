using ValleRia.Events;

namespace ValleRia.PushNotifications
{
    /// <summary>
    /// Gives the device's push notification token, and dispatches <see cref="TokenReceived"/> on its
    /// EventDispatcher when the token arrives or changes.
    /// </summary>
    public interface ITokenProvider
    {
        /// <summary>
        /// The token, or null while there is none.
        /// </summary>
        string Token { get; }

        IEventDispatcher EventDispatcher { get; }
    }
}
