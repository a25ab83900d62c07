/*
 * Sends analytics events to Flurry through an IFlurry adapter from FlurryFactory, starting the
 * session in the constructor before any event is logged. App version and user id are write-only
 * pass-throughs. Event parameters are normalized to string dictionaries, and key/value and error
 * events build small dictionaries that go the same way.
 */
using System.Collections.Generic;
using System.Linq;
namespace ValleRia.Analytics.Content
{
    public class FlurryAnalyticsMgr : AbstractAnalyticsMgr
    {
        public const string MANAGER_ID = "flurry";

        private IFlurry m_flurry;

        public FlurryAnalyticsMgr(string _appID, bool _logging, bool _crashReporting) : base(MANAGER_ID)
        {
            m_flurry = new FlurryFactory().FlurryAnalytics;
            m_flurry.StartSession(_appID, _logging, _crashReporting);
        }

        public override string AppVersion
        {
            set { m_flurry.Version = value; }
        }

        public override string UserID
        {
            set { m_flurry.UserId = value; }
        }

        protected override void LogAnalyticsEvent(string _id)
        {
            m_flurry.LogEvent(_id);
        }

        protected override void LogAnalyticsEvent(string _id, object _params)
        {
            // Only Dictionary<string,string> or Dictionary<string,object> are accepted; any other
            // type, including null, is logged as a warning and the event is dropped.
            var normalizedHash = NormalizeParams(_params);
            if (normalizedHash != null)
            {
                m_flurry.LogEvent(_id, normalizedHash);
            }
            else
            {
                Logging.Logger.Warning("Invalid type of event parameters for Flurry event: " + _id + " --> " + normalizedHash + " (initial object: " + _params + ")");
            }
        }

        protected override void LogAnalyticsEvent(string _id, string _key, string _value)
        {
            var param = new Dictionary<string, string>
            {
                { _key, _value },
            };
            LogEvent(_id, param);
        }

        protected override void LogAnalyticsError(string _msg, System.Exception _exception)
        {
            // Errors without an exception are not reported.
            if (_exception == null)
            {
                return;
            }
            // message holds the caller's text plus the exception's full ToString, and exception
            // holds its type name.
            var param = new Dictionary<string, string>
            {
                { "message", _msg + "\n" + _exception.ToString() },
                { "exception", _exception.GetType().ToString() },
            };
            LogAnalyticsEvent(ErrorKey, param);
        }

        private Dictionary<string, string> NormalizeParams(object _params)
        {
            if (_params is Dictionary<string, string>)
            {
                return _params as Dictionary<string, string>;
            }
            else if (_params is Dictionary<string, object>)
            {
                // Null values become empty strings and others use ToString, so 3 becomes "3".
                return (_params as Dictionary<string, object>).ToDictionary(
                item => item.Key, item => item.Value == null ? string.Empty : item.Value.ToString());
            }
            else
            {
                return null;
            }
        }
    }
}
