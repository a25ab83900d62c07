/*
 * Filters each message against one minimum level and forwards the rest to the subclass's Write;
 * the seven level-named helpers are thin wrappers over Log, so they all share that filter.
 */
using System.Collections.Generic;

namespace ValleRia.Logging {
	/// <summary>
	/// Base of the loggers: drops messages below its level (Debug until SetLevel) and hands the
	/// rest to Write.
	/// </summary>
	public abstract class AbstractLogger : ILogger {

		private LogLevel m_level = LogLevel.Debug;

		public void SetLevel(LogLevel _level) {
			m_level = _level;
		}

		public LogLevel Level { get { return m_level; } }

		/// <summary>
		/// Called only for messages at or above the current level, so subclasses need not filter
		/// again.
		/// </summary>
		protected abstract void Write(LogLevel _level, string _msg, IDictionary<string, object> _context);

		public void Log(LogLevel _level, string _msg, IDictionary<string, object> _context = null) {
			// Compares enum values in declaration order: with the level at Warn, Warn, Error,
			// Critical and Alert reach Write, while Debug, Info and Notice are dropped.
			if (_level >= m_level) {
				Write(_level, _msg, _context);
			}
		}

		public void Debug(string _msg, IDictionary<string, object> _context = null) {
			Log(LogLevel.Debug, _msg, _context);
		}

		public void Info(string _msg, IDictionary<string, object> _context = null) {
			Log(LogLevel.Info, _msg, _context);
		}

		public void Notice(string _msg, IDictionary<string, object> _context = null) {
			Log(LogLevel.Notice, _msg, _context);
		}

		public void Warning(string _msg, IDictionary<string, object> _context = null) {
			Log(LogLevel.Warn, _msg, _context);
		}

		public void Error(string _msg, IDictionary<string, object> _context = null) {
			Log(LogLevel.Error, _msg, _context);
		}

		public void Critical(string _msg, IDictionary<string, object> _context = null) {
			Log(LogLevel.Critical, _msg, _context);
		}

		public void Alert(string _msg, IDictionary<string, object> _context = null) {
			Log(LogLevel.Alert, _msg, _context);
		}
	}
}
