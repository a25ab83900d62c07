/*
 * Base of the analytics managers. The public log methods are the same for every service; each
 * manager writes only how its service takes an event (the LogAnalytics* methods). Errors are
 * logged as events under ErrorKey.
 */
using System;

namespace ValleRia.Analytics
{
    /// <summary>
    /// Base class for <see cref="IAnalyticsMgr"/> implementations.
    /// </summary>
    public abstract class AbstractAnalyticsMgr : IAnalyticsMgr
    {
        /// <summary>
        /// Event ID under which errors are logged.
        /// </summary>
        public const string ERROR_KEY = "Error";

        private readonly string m_id;

        protected AbstractAnalyticsMgr(string _id)
        {
            m_id = _id;
        }

        /// <inheritdoc />
        public string ID
        {
            get { return m_id; }
        }

        /// <inheritdoc />
        public abstract string AppVersion { set; }

        /// <inheritdoc />
        public abstract string UserID { set; }

        /// <summary>
        /// Event ID under which <see cref="LogError"/> reports errors.
        /// </summary>
        protected string ErrorKey
        {
            get { return ERROR_KEY; }
        }

        /// <inheritdoc />
        public void LogEvent(string _id)
        {
            LogAnalyticsEvent(_id);
        }

        /// <inheritdoc />
        public void LogEvent(string _id, object _params)
        {
            if (_params == null)
            {
                LogAnalyticsEvent(_id);
                return;
            }
            LogAnalyticsEvent(_id, _params);
        }

        /// <inheritdoc />
        public void LogEvent(string _id, string _key, string _value)
        {
            LogAnalyticsEvent(_id, _key, _value);
        }

        /// <inheritdoc />
        public void LogError(string _msg, Exception _exception)
        {
            LogAnalyticsError(_msg, _exception);
        }

        protected abstract void LogAnalyticsEvent(string _id);

        protected abstract void LogAnalyticsEvent(string _id, object _params);

        protected abstract void LogAnalyticsEvent(string _id, string _key, string _value);

        protected abstract void LogAnalyticsError(string _msg, Exception _exception);

        public override string ToString()
        {
            return string.Format("[{0}: ID={1}]", GetType().Name, m_id);
        }
    }
}
