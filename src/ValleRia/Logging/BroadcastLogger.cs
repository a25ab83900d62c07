using System.Collections.Generic;

namespace ValleRia.Logging {
	/// <summary>
	/// Passes every message to each of its loggers.
	/// </summary>
	public class BroadcastLogger : AbstractLogger {

		private IList<ILogger> m_loggers;

		public BroadcastLogger(IList<ILogger> _loggers) {
			m_loggers = _loggers;
		}

		protected override void Write(LogLevel _level, string _msg, IDictionary<string, object> _context) {
			foreach (var logger in m_loggers) {
				logger.Log(_level, _msg, _context);
			}
		}
	}
}
