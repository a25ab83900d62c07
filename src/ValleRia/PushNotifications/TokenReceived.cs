/*
 * Event that carries the device's push token. Listeners tell it apart by EVENT_ID and read Token,
 * which holds the string exactly as it was passed in.
 */
using ValleRia.Events;

namespace ValleRia.PushNotifications
{
    /// <summary>
    /// The device's push notification token arrived.
    /// </summary>
    public class TokenReceived : Event
    {
        public const string EVENT_ID = "TokenReceived";

        public readonly string Token;

        public TokenReceived(string _token) : base(EVENT_ID)
        {
            Token = _token;
        }

        public override string ToString()
        {
            return string.Format("[TokenReceived: Token={0}]", Token);
        }
    }
}
