using System.Collections.Generic;
using ValleRia.Logging;
using ValleRia.Events;
namespace ValleRia.LocalNotifications
{
    public class NoopNotificationService : EventDispatcher, ILocalNotificationService
    {
        // Nothing is shown on this platform; what is scheduled is kept here and logged.
        private readonly List<SLocalNotification> m_scheduled = new List<SLocalNotification>();

        #region Properties : NoopNotificationService

        public NoopNotificationService()
        {
        }

        #endregion

        #region Properties : ILocalNotificationService

        public void RegisterForNotifications()
        {
            Logger.Info(this + ". This is a dummy class, RegisterForNotifications() will do nothing");
        }

        public void ShowLocalNotification(SLocalNotification _notif)
        {
            Logger.Info(this + ". This is a dummy class, ShowLocalNotification() will do nothing");
        }

        public void ScheduleLocalNotification(SLocalNotification _notif)
        {
            Logger.Info(this + ". Nothing is shown on this platform, ScheduleLocalNotification() records " + _notif);
            m_scheduled.RemoveAll(_item => _item.ID == _notif.ID);
            m_scheduled.Add(_notif);
        }

        public void UpdateLocalNotification(SLocalNotification _notif)
        {
            Logger.Info(this + ". This is a dummy class, UpdateLocalNotification() will do nothing");
        }

        public void RemoveAllScheduledLocalNotifications()
        {
            Logger.Info(this + ". Nothing is shown on this platform, RemoveAllScheduledLocalNotifications() clears the records");
            m_scheduled.Clear();
        }

        public void RemoveScheduledLocalNotifications(string _id)
        {
            Logger.Info(this + ". Nothing is shown on this platform, RemoveScheduledLocalNotifications() removes the record of " + _id);
            m_scheduled.RemoveAll(_item => _item.ID == _id);
        }

        public ILocalNotificationIdProvider LocalNotificationIdProvider
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// The notifications scheduled and not removed, in the order they were scheduled.
        /// </summary>
        public IList<SLocalNotification> ScheduledNotifications
        {
            get { return m_scheduled.AsReadOnly(); }
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return string.Format("[NoopNotificationService]");
        }

        #endregion
    }
}
