/*
 * An analytics manager that writes every event, with its parameters, to a logger at a fixed level
 * (AnalyticsSetup adds it first, so the console shows what the analytics services are sent).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ValleRia.Logging;

namespace ValleRia.Analytics.Content
{
    /// <summary>
    /// <see cref="IAnalyticsMgr">Manager</see> that logs the events it gets.
    /// </summary>
    public class AnalyticsConsoleLogger : AbstractAnalyticsMgr
    {
        public const string MANAGER_ID = "console";

        private readonly ILogger m_logger;
        private readonly LogLevel m_level;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalyticsConsoleLogger"/> class.
        /// </summary>
        /// <param name="_logger">Logger the events are written to.</param>
        /// <param name="_level">Level the events are logged at.</param>
        public AnalyticsConsoleLogger(ILogger _logger, LogLevel _level) : base(MANAGER_ID)
        {
            m_logger = _logger;
            m_level = _level;
        }

        /// <inheritdoc />
        public override string AppVersion
        {
            set { Write("AppVersion=" + value); }
        }

        /// <inheritdoc />
        public override string UserID
        {
            set { Write("UserID=" + value); }
        }

        protected override void LogAnalyticsEvent(string _id)
        {
            Write(_id);
        }

        protected override void LogAnalyticsEvent(string _id, object _params)
        {
            Write(_id + " " + FormatParams(_params));
        }

        protected override void LogAnalyticsEvent(string _id, string _key, string _value)
        {
            Write(_id + " {" + _key + "=" + _value + "}");
        }

        protected override void LogAnalyticsError(string _msg, Exception _exception)
        {
            Write(ErrorKey + " " + _msg + (_exception != null ? "\n" + _exception : string.Empty));
        }

        private static string FormatParams(object _params)
        {
            IDictionary dictionary = _params as IDictionary;
            if (dictionary == null)
            {
                return "{" + _params + "}";
            }
            List<string> pairs = new List<string>();
            foreach (DictionaryEntry entry in dictionary)
            {
                pairs.Add(entry.Key + "=" + entry.Value);
            }
            return "{" + string.Join(", ", pairs.ToArray()) + "}";
        }

        private void Write(string _msg)
        {
            m_logger.Log(m_level, "[Analytics] " + _msg);
        }
    }
}
