using System.Collections.Generic;

namespace ValleRia.Logging {
	/// <summary>
	/// Formats each message with its line formatter and writes it to its appender.
	/// </summary>
	public class SimpleLogger : AbstractLogger {

		private IAppender m_appender;
		private ILineFormatter m_formatter;

		public SimpleLogger(IAppender _appender, ILineFormatter _formatter) {
			m_appender = _appender;
			m_formatter = _formatter;
		}

		protected override void Write(LogLevel _level, string _msg, IDictionary<string, object> _context) {
			m_appender.Append(_level, m_formatter.Format(_level, _msg, _context));
		}
	}
}
