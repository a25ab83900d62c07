namespace ValleRia.LocalNotifications
{
    /// <summary>
    /// Maps the app's notification IDs to the integer IDs of the platform and back.
    /// </summary>
    public interface ILocalNotificationIdProvider
    {
        /// <returns>The integer ID, or -1 for an unknown notification ID.</returns>
        int NotificationIDToIntegerID(string _notificationID);

        /// <returns>The notification ID, or null for an unknown integer ID.</returns>
        string IntegerIDToNotificationID(int _id);
    }
}
