/*
 * Follows the notifications that reach the app through the local notification service and tells
 * its listeners: a NotificationReceivedEvent for each, and a NotificationOpenedAppEvent when one
 * opened the app: the user tapped it, or it arrived while the app was in the background and the app
 * came back to the foreground after it. The first notification since start is kept as FirstEvent.
 */
using ValleRia.Application.AppStateChange;
using ValleRia.Application.AppStateChange.Events;
using ValleRia.Events;
using ValleRia.LocalNotifications;
using ValleRia.Logging;

namespace ValleRia.Notifications
{
    public class NotificationHelper : EventDispatcher, IEventReceiver
    {
        private NotificationEvent m_firstEvent;
        private NotificationReceivedEvent m_receivedInBackground;
        private bool m_inBackground;

        public NotificationHelper(ILocalNotificationService _service, AbstractAppStateChangeHelper _appStateHelper)
        {
            if (_service != null)
            {
                _service.AddListener(this);
            }
            if (_appStateHelper != null)
            {
                _appStateHelper.AddListener(this);
            }
        }

        /// <summary>
        /// The first notification since the app started, or null.
        /// </summary>
        public NotificationEvent FirstEvent
        {
            get { return m_firstEvent; }
        }

        public void notify(Event _event)
        {
            if (_event.type == NotificationReceivedEvent.EVENT_ID)
            {
                HandleReceived(_event as NotificationReceivedEvent);
            }
            else if (_event.type == AppStateUpdate.EVENT_ID)
            {
                HandleAppState(_event as AppStateUpdate);
            }
        }

        private void HandleReceived(NotificationReceivedEvent _event)
        {
            Logger.Info(this + " received " + _event);
            DispatchEvent(_event);
            if (_event.OpenedApp)
            {
                HandleOpenedApp(_event);
            }
            else if (m_inBackground)
            {
                m_receivedInBackground = _event;
            }
            else if (m_firstEvent == null)
            {
                m_firstEvent = new NotificationEvent(_event, false);
            }
        }

        private void HandleAppState(AppStateUpdate _event)
        {
            if (_event.Status == AppStateChangeStatus.WillEnterBackground)
            {
                m_inBackground = true;
            }
            else if (_event.Status == AppStateChangeStatus.DidEnterForeground)
            {
                m_inBackground = false;
                NotificationReceivedEvent received = m_receivedInBackground;
                m_receivedInBackground = null;
                if (received != null)
                {
                    HandleOpenedApp(received);
                }
            }
        }

        private void HandleOpenedApp(NotificationReceivedEvent _event)
        {
            if (m_firstEvent == null)
            {
                m_firstEvent = new NotificationEvent(_event, true);
            }
            DispatchEvent(new NotificationOpenedAppEvent(_event));
        }

        public override string ToString()
        {
            return "[NotificationHelper]";
        }
    }
}
