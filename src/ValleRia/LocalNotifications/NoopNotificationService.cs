/*
 * Stands in for ILocalNotificationService where local notifications are not supported. Each
 * operation only logs an info message naming the skipped call, so nothing is registered, shown,
 * scheduled, updated or removed.
 */
using ValleRia.Logging;
using ValleRia.Events;
namespace ValleRia.LocalNotifications
{
    /// <summary>
    /// Inheriting EventDispatcher lets listeners subscribe as they would to any other service,
    /// though no code here ever dispatches an event.
    /// </summary>
    public class NoopNotificationService : EventDispatcher, ILocalNotificationService
    {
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
            Logger.Info(this + ". This is a dummy class, ScheduleLocalNotification() will do nothing");
        }

        public void UpdateLocalNotification(SLocalNotification _notif)
        {
            Logger.Info(this + ". This is a dummy class, UpdateLocalNotification() will do nothing");
        }

        public void RemoveAllScheduledLocalNotifications()
        {
            Logger.Info(this + ". This is a dummy class, RemoveAllScheduledLocalNotifications() will do nothing");
        }

        public void RemoveScheduledLocalNotifications(string _id)
        {
            Logger.Info(this + ". This is a dummy class, RemoveScheduledLocalNotifications() will do nothing");

        }

        /// <summary>
        /// The getter always returns null and the setter discards the value, so anyone reading this
        /// property must cope with a missing id provider.
        /// </summary>
        public ILocalNotificationIdProvider LocalNotificationIdProvider
        {
            get { return null; }
            set { }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// This is the text that appears when the instance is concatenated into the log messages
        /// above, giving a fixed name instead of the type's default string.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[NoopNotificationService]");
        }

        #endregion
    }
}
