using System;
using System.Collections.Generic;
using ValleRia.Analytics;

namespace ValleRia.Logging {
	/// <summary>
	/// Reports log messages to analytics as events with the given id (parameters "level" and
	/// "message"); a message with an "exception" context entry is also reported as an error.
	/// </summary>
	public class AnalyticsLogger : AbstractLogger {

		private string m_eventID;
		private IAnalyticsMgr m_analytics;

		public AnalyticsLogger(string _eventID, IAnalyticsMgr _analytics) {
			m_eventID = _eventID;
			m_analytics = _analytics;
		}

		protected override void Write(LogLevel _level, string _msg, IDictionary<string, object> _context) {
			m_analytics.LogEvent(m_eventID, new Dictionary<string, object>() {
				{ "level", _level.ToString() },
				{ "message", _msg }
			});

			object exception;
			if (_context != null && _context.TryGetValue(ExceptionContextFormatter.ExceptionKey, out exception) && exception is Exception) {
				m_analytics.LogError(_msg, (Exception)exception);
			}
		}
	}
}
