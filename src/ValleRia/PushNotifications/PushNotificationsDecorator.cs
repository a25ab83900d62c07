/*
 * Device info whose fields all come unchanged from the wrapped provider, except the device token:
 * that is read from the push token provider on each access.
 */
using System.Collections.Generic;
using ValleRia.DeviceInfo;

namespace ValleRia.PushNotifications
{
    /// <summary>
    /// Device info whose device token is the push notification token, once there is one; the rest
    /// comes from the decorated provider.
    /// </summary>
    public class PushNotificationsDecorator : IDeviceInfoProvider
    {
        private readonly IDeviceInfoProvider m_provider;
        private readonly ITokenProvider m_tokenProvider;

        public PushNotificationsDecorator(IDeviceInfoProvider _provider, ITokenProvider _tokenProvider)
        {
            m_provider = _provider;
            m_tokenProvider = _tokenProvider;
        }

        public string DeviceId { get { return m_provider.DeviceId; } }

        public string AppVersion { get { return m_provider.AppVersion; } }

        public string Type { get { return m_provider.Type; } }

        public string DeviceLanguage { get { return m_provider.DeviceLanguage; } }

        public string Model { get { return m_provider.Model; } }

        public IList<string> ScreenResolutions { get { return m_provider.ScreenResolutions; } }

        public IDictionary<string, string> Metadata { get { return m_provider.Metadata; } }

        public string Market { get { return m_provider.Market; } }

        public string DeviceToken
        {
            get
            {
                // A null token provider is allowed and acts like one that has no token yet.
                string token = m_tokenProvider != null ? m_tokenProvider.Token : null;
                // Only null falls back to the wrapped provider's token; any non-null push token,
                // even an empty one, is returned as is.
                return token ?? m_provider.DeviceToken;
            }
        }
    }
}
