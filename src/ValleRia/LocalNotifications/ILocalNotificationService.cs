using ValleRia.Events;

namespace ValleRia.LocalNotifications
{
    /// <summary>
    /// The platform's local notifications: shows them at once or at a date, and dispatches a
    /// ValleRia.Notifications.NotificationReceivedEvent when one reaches the app.
    /// </summary>
    public interface ILocalNotificationService : IEventDispatcher
    {
        void RegisterForNotifications();

        void ShowLocalNotification(SLocalNotification _notif);

        void ScheduleLocalNotification(SLocalNotification _notif);

        void UpdateLocalNotification(SLocalNotification _notif);

        void RemoveAllScheduledLocalNotifications();

        void RemoveScheduledLocalNotifications(string _id);

        /// <summary>
        /// Maps the app's notification IDs to the platform's integer IDs.
        /// </summary>
        ILocalNotificationIdProvider LocalNotificationIdProvider { get; set; }
    }
}
