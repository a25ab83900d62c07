/*
 * Static entry point that forwards every call to one shared ILogger, creating a console logger on
 * first use if SetLogger has not installed one.
 */
using System.Collections.Generic;

namespace ValleRia.Logging {
	/// <summary>
	/// The static logger of the frameworks and the game. Until SetLogger installs the app's logger
	/// it logs everything to the console.
	/// </summary>
	public static class Logger {

		private static ILogger s_logger;

		public static void SetLogger(ILogger _logger) {
			s_logger = _logger;
		}

		private static ILogger Current {
			get {
				// The default is made on the first call through Current, so a later SetLogger
				// replaces it, and passing null makes the next call build a fresh default.
				if (s_logger == null) {
					// Default logger: Unity console appender, timestamped lines rendering only the
					// exception context, and no level filter, since AbstractLogger starts at
					// Debug.
					s_logger = new SimpleLogger(new ConsoleAppenderFactory().Appender, new LineFormatter(new ExceptionContextFormatter()));
				}
				return s_logger;
			}
		}

		public static void Log(LogLevel _level, string _msg, IDictionary<string, object> _context = null) {
			Current.Log(_level, _msg, _context);
		}

		public static void Debug(string _msg, IDictionary<string, object> _context = null) {
			Current.Debug(_msg, _context);
		}

		public static void Info(string _msg, IDictionary<string, object> _context = null) {
			Current.Info(_msg, _context);
		}

		public static void Notice(string _msg, IDictionary<string, object> _context = null) {
			Current.Notice(_msg, _context);
		}

		public static void Warning(string _msg, IDictionary<string, object> _context = null) {
			Current.Warning(_msg, _context);
		}

		public static void Error(string _msg, IDictionary<string, object> _context = null) {
			Current.Error(_msg, _context);
		}

		public static void Critical(string _msg, IDictionary<string, object> _context = null) {
			Current.Critical(_msg, _context);
		}

		public static void Alert(string _msg, IDictionary<string, object> _context = null) {
			Current.Alert(_msg, _context);
		}
	}
}
