using System.Collections.Generic;

namespace ValleRia.Cache
{
	/// <summary>
	/// Named state values of a cache (e.g. which user or mode it serves), on which the
	/// expiration of its entries can depend.
	/// </summary>
	public interface ICacheState
	{
		/// <summary>
		/// The value of the state, null when not set.
		/// </summary>
		string this[string _name] { get; set; }

		/// <summary>
		/// True when every condition names the value the state holds.
		/// </summary>
		bool Matches(IDictionary<string, string> _conditions);
	}
}
