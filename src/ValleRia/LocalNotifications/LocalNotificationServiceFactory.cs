/*
 * Picks the local notification service for the current platform. On Android it is a service backed
 * by persisted notification ids and the stored app state change helper; on every other platform it
 * is a no-op service.
 */
using ValleRia.PersistentStorage;
using Core = ValleRia.Core;
using ValleRia.Application.AppStateChange;

namespace ValleRia.LocalNotifications
{
    public class LocalNotificationServiceFactory : ILocalNotificationServiceFactory
    {
        #region Fields

        private AbstractAppStateChangeHelper m_focusChangeHelper;

        #endregion

        #region Properties : LocalNotificationServiceFactory

        public LocalNotificationServiceFactory(AbstractAppStateChangeHelper _changeHelper)
        {
            m_focusChangeHelper = _changeHelper;
        }

        #endregion

        #region Properties : ILocalNotificationServiceFactory

        public ILocalNotificationService LocalNotificationService
        {
            // Each read builds a new service, and on Android a new NotificationIdsStorage that
            // reloads its ids from Core.SW.Storage, so separate reads do not share one instance.
            get
            {
                if (!Core.SW.PlatformIsAndroid)
                {
                    return new NoopNotificationService();
                }
                return new AndroidNotificationService(new NotificationIdsStorage(Core.SW.Storage), m_focusChangeHelper);
            }
        }

        #endregion
    }
}
