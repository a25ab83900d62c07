/*
 * Wraps the inner formatter's full line in a Unity rich-text color tag chosen by level: grey for
 * Debug, cyan for Notice, yellow for Warn and red for Error and above; Info falls to the default
 * case, so its line is returned unchanged.
 */
using System.Collections.Generic;

namespace ValleRia.Logging {
	/// <summary>
	/// Colours the line of another formatter by level with Unity console rich text.
	/// </summary>
	public class UnityColorLineFormatDecorator : ILineFormatter {

		private ILineFormatter m_formatter;

		public UnityColorLineFormatDecorator(ILineFormatter _formatter) {
			m_formatter = _formatter;
		}

		public string Format(LogLevel _level, string _msg, IDictionary<string, object> _context) {
			string line = m_formatter.Format(_level, _msg, _context);
			switch (_level) {
			case LogLevel.Debug:
				return "<color=grey>" + line + "</color>";
			case LogLevel.Notice:
				return "<color=cyan>" + line + "</color>";
			case LogLevel.Warn:
				return "<color=yellow>" + line + "</color>";
			case LogLevel.Error:
			case LogLevel.Critical:
			case LogLevel.Alert:
				return "<color=red>" + line + "</color>";
			default:
				return line;
			}
		}
	}
}
