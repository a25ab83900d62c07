namespace ValleRia.Notifications
{
    /// <summary>
    /// A notification the app got, and whether it opened the app.
    /// </summary>
    public class NotificationEvent
    {
        public readonly NotificationReceivedEvent ReceivedEvent;
        public readonly bool DidOpenApp;

        public NotificationEvent(NotificationReceivedEvent _receivedEvent, bool _didOpenApp)
        {
            ReceivedEvent = _receivedEvent;
            DidOpenApp = _didOpenApp;
        }

        public override string ToString()
        {
            return string.Format("[NotificationEvent: ReceivedEvent={0}, DidOpenApp={1}]", ReceivedEvent, DidOpenApp);
        }
    }
}
