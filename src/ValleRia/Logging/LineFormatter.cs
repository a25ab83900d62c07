/*
 * Builds a line from the local time, the upper-cased level name and the message, then appends " |
 * " and the context text only when that text is non-empty, e.g. "14:03:07.250 [WARN] Disk low |
 * exception=...".
 */
using System;
using System.Collections.Generic;

namespace ValleRia.Logging {
	/// <summary>
	/// Formats "HH:mm:ss.fff [LEVEL] message | context".
	/// </summary>
	public class LineFormatter : ILineFormatter {

		private IContextFormatter m_contextFormatter;

		public LineFormatter(IContextFormatter _contextFormatter) {
			m_contextFormatter = _contextFormatter;
		}

		public string Format(LogLevel _level, string _msg, IDictionary<string, object> _context) {
			string line = DateTime.Now.ToString("HH:mm:ss.fff") + " [" + _level.ToString().ToUpper() + "] " + _msg;
			string context = m_contextFormatter.Format(_context);
			if (!string.IsNullOrEmpty(context)) {
				line += " | " + context;
			}
			return line;
		}
	}
}
