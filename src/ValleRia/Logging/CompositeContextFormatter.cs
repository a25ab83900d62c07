/*
 * Runs each formatter on the same context in array order, drops null or empty texts and joins the
 * rest with ", "; if none yields text, the result is empty.
 */
using System.Collections.Generic;

namespace ValleRia.Logging {
	/// <summary>
	/// Joins the non-empty texts of its formatters.
	/// </summary>
	public class CompositeContextFormatter : IContextFormatter {

		private IContextFormatter[] m_formatters;

		public CompositeContextFormatter(params IContextFormatter[] _formatters) {
			m_formatters = _formatters;
		}

		public string Format(IDictionary<string, object> _context) {
			var parts = new List<string>();
			foreach (var formatter in m_formatters) {
				string part = formatter.Format(_context);
				if (!string.IsNullOrEmpty(part)) {
					parts.Add(part);
				}
			}
			return string.Join(", ", parts.ToArray());
		}
	}
}
