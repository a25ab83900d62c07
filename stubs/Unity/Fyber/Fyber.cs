// Stand-in for the Fyber SDK's entry point: With(appId).WithUserId(..).WithSecurityToken(..).Start().
// Ad requests succeed only after Start.
using UnityEngine;

namespace FyberPlugin
{
    public class Fyber
    {
        private static bool s_started;

        private readonly string m_appId;
        private string m_userId;
        private string m_securityToken;

        private Fyber(string _appId)
        {
            m_appId = _appId;
        }

        public static Fyber With(string _appId)
        {
            return new Fyber(_appId);
        }

        public Fyber WithUserId(string _userId)
        {
            m_userId = _userId;
            return this;
        }

        public Fyber WithSecurityToken(string _securityToken)
        {
            m_securityToken = _securityToken;
            return this;
        }

        public void Start()
        {
            s_started = true;
            AppId = m_appId;
            SecurityToken = m_securityToken;
            Debug.Log("Fyber (stand-in): started for app " + m_appId + ", user " + m_userId);
        }

        internal static bool Started { get { return s_started; } }

        /// <summary>Stand-in only (read by tests): the app ID and security token of the last Start.</summary>
        public static string AppId { get; private set; }
        public static string SecurityToken { get; private set; }
    }
}
