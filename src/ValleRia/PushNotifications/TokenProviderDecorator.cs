/*
 * A token provider whose real provider is set later (SetProvider), so the app can hand it out at
 * start while the platform provider is only created when the user is to register. Its listeners
 * get the TokenReceived events of whichever provider is set, and one at once when the new provider
 * already has a token.
 */
using ValleRia.Events;
using ValleRia.Logging;

namespace ValleRia.PushNotifications
{
    public class TokenProviderDecorator : ITokenProvider, IEventReceiver
    {
        private readonly EventDispatcher m_dispatcher = new EventDispatcher();
        private ITokenProvider m_provider;

        public TokenProviderDecorator(ITokenProvider _provider)
        {
            SetProvider(_provider);
        }

        public void SetProvider(ITokenProvider _provider)
        {
            if (m_provider != null)
            {
                m_provider.EventDispatcher.RemoveListener(this);
            }
            m_provider = _provider;
            Logger.Info(this + " SetProvider(" + _provider + ")");
            if (m_provider == null)
            {
                return;
            }
            m_provider.EventDispatcher.AddListener(this);
            string token = m_provider.Token;
            if (!string.IsNullOrEmpty(token))
            {
                m_dispatcher.DispatchEvent(new TokenReceived(token));
            }
        }

        public string Token
        {
            get { return m_provider != null ? m_provider.Token : null; }
        }

        public IEventDispatcher EventDispatcher
        {
            get { return m_dispatcher; }
        }

        public void notify(Event _event)
        {
            if (_event.type == TokenReceived.EVENT_ID)
            {
                m_dispatcher.DispatchEvent(_event);
            }
        }

        public override string ToString()
        {
            return string.Format("[TokenProviderDecorator: Provider={0}, Token={1}]", m_provider, Token);
        }
    }
}
