/*
 * Returns "exception=" plus the entry's ToString text, or an empty string when the context is null
 * or has no non-null "exception" entry.
 */
using System.Collections.Generic;

namespace ValleRia.Logging {
	/// <summary>
	/// Renders the "exception" context entry.
	/// </summary>
	public class ExceptionContextFormatter : IContextFormatter {

		public const string ExceptionKey = "exception";

		public string Format(IDictionary<string, object> _context) {
			object exception;
			if (_context == null || !_context.TryGetValue(ExceptionKey, out exception) || exception == null) {
				return string.Empty;
			}
			return "exception=" + exception;
		}
	}
}
