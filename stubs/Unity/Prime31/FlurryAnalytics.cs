// Stand-in for Prime31's Flurry plug-in (FlurryAnalytics): sends nothing; logs the session start,
// the user ID and each event with its parameters.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class FlurryAnalytics
    {
        private static string s_apiKey;

        public static void startSession(string _apiKey, bool _enableLogging) {
            s_apiKey = _apiKey;
            Debug.Log("[Flurry] session started, key " + _apiKey);
        }

        public static void setUserID(string _userID) {
            Debug.Log("[Flurry] user ID " + _userID);
        }

        public static void logEvent(string _eventName) {
            Debug.Log("[Flurry] " + Session + "event " + _eventName);
        }

        public static void logEvent(string _eventName, Dictionary<string, string> _parameters) {
            List<string> _pairs = new List<string>();
            foreach (KeyValuePair<string, string> _pair in _parameters) {
                _pairs.Add(_pair.Key + "=" + _pair.Value);
            }
            Debug.Log("[Flurry] " + Session + "event " + _eventName + " {" + string.Join(", ", _pairs.ToArray()) + "}");
        }

        /// <summary>
        /// Stub-only log prefix: marks events logged before startSession, or after
        /// startSession(null), since only a null key counts.
        /// </summary>
        private static string Session {
            get { return s_apiKey == null ? "(no session) " : string.Empty; }
        }
    }
}
