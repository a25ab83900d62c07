using UnityEngine;
using ValleRia.Events;
using ValleRia.Tick;

namespace ValleRia.PushNotifications
{
    /// <summary>
    /// Push token on Android, from the app's Java push plug-in: the plug-in registers the device with
    /// the sender at creation and keeps the token it gets; it is asked each second until it has one,
    /// which is then dispatched as <see cref="TokenReceived"/>.
    /// </summary>
    public class AndroidTokenProvider : ITokenProvider
    {
        private const string kPluginClass = "com.valleria.push.PushTokenPlugin";

        private readonly EventDispatcher m_dispatcher = new EventDispatcher();

        public AndroidTokenProvider(string _senderID)
        {
            using (AndroidJavaClass plugin = new AndroidJavaClass(kPluginClass))
            {
                plugin.CallStatic("register", _senderID);
            }
            PollToken();
        }

        public string Token
        {
            get
            {
                using (AndroidJavaClass plugin = new AndroidJavaClass(kPluginClass))
                {
                    string token = plugin.CallStatic<string>("getToken");
                    return string.IsNullOrEmpty(token) ? null : token;
                }
            }
        }

        public IEventDispatcher EventDispatcher
        {
            get { return m_dispatcher; }
        }

        private void PollToken()
        {
            string token = Token;
            if (token != null)
            {
                m_dispatcher.DispatchEvent(new TokenReceived(token));
                return;
            }
            TickHelper.SetTimeout(1, (float _dt) => PollToken());
        }

        public override string ToString()
        {
            return "[AndroidTokenProvider]";
        }
    }
}
