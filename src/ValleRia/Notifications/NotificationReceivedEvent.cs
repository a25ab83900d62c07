using ValleRia.Events;

namespace ValleRia.Notifications
{
    /// <summary>
    /// A notification reached the app. Context is the notification's ID; OpenedApp tells that the
    /// user opened the app by tapping it.
    /// </summary>
    public class NotificationReceivedEvent : Event
    {
        public const string EVENT_ID = "NotificationReceived";

        public readonly string Context;
        public readonly bool OpenedApp;

        public NotificationReceivedEvent(string _context, bool _openedApp) : base(EVENT_ID)
        {
            Context = _context;
            OpenedApp = _openedApp;
        }

        public override string ToString()
        {
            return string.Format("[NotificationReceivedEvent: Context={0}, OpenedApp={1}]", Context, OpenedApp);
        }
    }
}
