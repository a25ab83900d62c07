using ValleRia.Events;

namespace ValleRia.Notifications
{
    /// <summary>
    /// The app came to the foreground because of a notification.
    /// </summary>
    public class NotificationOpenedAppEvent : Event
    {
        public const string EVENT_ID = "NotificationOpenedApp";

        public readonly NotificationReceivedEvent ReceivedEvent;

        public NotificationOpenedAppEvent(NotificationReceivedEvent _receivedEvent) : base(EVENT_ID)
        {
            ReceivedEvent = _receivedEvent;
        }

        /// <summary>
        /// The notification's ID.
        /// </summary>
        public string Context
        {
            get { return ReceivedEvent.Context; }
        }

        public override string ToString()
        {
            return string.Format("[NotificationOpenedAppEvent: Context={0}]", Context);
        }
    }
}
