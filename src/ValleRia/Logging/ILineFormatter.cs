using System.Collections.Generic;

namespace ValleRia.Logging {
	/// <summary>
	/// Turns a message, its level and its context into one log line.
	/// </summary>
	public interface ILineFormatter {
		string Format(LogLevel _level, string _msg, IDictionary<string, object> _context);
	}
}
