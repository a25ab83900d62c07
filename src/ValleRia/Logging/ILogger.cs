using System.Collections.Generic;

namespace ValleRia.Logging {
	/// <summary>
	/// Logs a message at a level; the optional context holds extra entries (e.g. "exception")
	/// that context formatters render.
	/// </summary>
	public interface ILogger {
		void Log(LogLevel _level, string _msg, IDictionary<string, object> _context = null);
		void Debug(string _msg, IDictionary<string, object> _context = null);
		void Info(string _msg, IDictionary<string, object> _context = null);
		void Notice(string _msg, IDictionary<string, object> _context = null);
		void Warning(string _msg, IDictionary<string, object> _context = null);
		void Error(string _msg, IDictionary<string, object> _context = null);
		void Critical(string _msg, IDictionary<string, object> _context = null);
		void Alert(string _msg, IDictionary<string, object> _context = null);
	}
}
