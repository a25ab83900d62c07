using System.Collections.Generic;

namespace ValleRia.Logging {
	/// <summary>
	/// Renders the context entries it knows as text ("" when there are none).
	/// </summary>
	public interface IContextFormatter {
		string Format(IDictionary<string, object> _context);
	}
}
