using ValleRia.Events;

namespace ValleRia.CloudStorage.Events
{
    /// <summary>
    /// The cloud storage's user changed.
    /// </summary>
    public class UserTokenUpdated : Event
    {
        public const string EVENT_ID = "CloudUserTokenUpdated";

        public UserTokenUpdated() : base(EVENT_ID)
        {
        }
    }
}
