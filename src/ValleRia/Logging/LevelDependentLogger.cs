using System.Collections.Generic;

namespace ValleRia.Logging {
	/// <summary>
	/// Routes each message by its level to the loggers given per level. With StopAtFirstAvailable
	/// a message goes to the logger of its own level or, when there is none, of the nearest level
	/// below it; a message with no logger at or below its level is dropped.
	/// </summary>
	public class LevelDependentLogger : AbstractLogger {

		public enum LogPolicy {
			StopAtFirstAvailable
		}

		private IDictionary<LogLevel, ILogger> m_loggers;
		private LogPolicy m_policy;

		public LevelDependentLogger(IDictionary<LogLevel, ILogger> _loggers, LogPolicy _policy) {
			m_loggers = _loggers;
			m_policy = _policy;
		}

		protected override void Write(LogLevel _level, string _msg, IDictionary<string, object> _context) {
			if (m_policy != LogPolicy.StopAtFirstAvailable) return;
			for (int level = (int)_level; level >= (int)LogLevel.Debug; level--) {
				ILogger logger;
				if (m_loggers.TryGetValue((LogLevel)level, out logger)) {
					logger.Log(_level, _msg, _context);
					return;
				}
			}
		}
	}
}
