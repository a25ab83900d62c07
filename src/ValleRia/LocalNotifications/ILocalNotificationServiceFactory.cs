namespace ValleRia.LocalNotifications
{
    /// <summary>
    /// Gives the local notification service of the platform.
    /// </summary>
    public interface ILocalNotificationServiceFactory
    {
        ILocalNotificationService LocalNotificationService { get; }
    }
}
