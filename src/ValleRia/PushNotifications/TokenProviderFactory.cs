/*
 * Creates the push token provider of the platform. Android gets its token from the app's Java
 * push plug-in, for the sender given as the configuration (the Google project number); platforms
 * without a push service get none.
 */
using ValleRia.Core;
using ValleRia.Logging;

namespace ValleRia.PushNotifications
{
    public class TokenProviderFactory
    {
        private readonly object m_config;

        public TokenProviderFactory(object _config)
        {
            m_config = _config;
        }

        /// <summary>
        /// The platform's token provider, or null where the platform has no push service.
        /// </summary>
        public ITokenProvider TokenProvider
        {
            get
            {
                if (SW.PlatformIsAndroid)
                {
                    return new AndroidTokenProvider(m_config == null ? string.Empty : m_config.ToString());
                }
                Logger.Info("No push notification service on " + SW.CurrentPlatformName + ", so no push token");
                return null;
            }
        }
    }
}
