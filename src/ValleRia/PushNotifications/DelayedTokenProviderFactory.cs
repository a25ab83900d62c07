using ValleRia.Core;

namespace ValleRia.PushNotifications
{
    /// <summary>
    /// Gives a <see cref="TokenProviderDecorator"/> at once. On iOS its provider is left unset, as
    /// creating it asks the user for permission: NotificationsRegistrationHelper sets it when the
    /// user is to register. Elsewhere the platform provider is set right away.
    /// </summary>
    public class DelayedTokenProviderFactory
    {
        private readonly TokenProviderFactory m_factory;

        public DelayedTokenProviderFactory(TokenProviderFactory _factory)
        {
            m_factory = _factory;
        }

        public TokenProviderDecorator TokenProvider
        {
            get
            {
                return new TokenProviderDecorator(SW.PlatformIsIOS ? null : m_factory.TokenProvider);
            }
        }
    }
}
