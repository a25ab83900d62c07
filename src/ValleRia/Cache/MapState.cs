/*
 * Keeps cache state values by name in a dictionary; an unset name reads as null, so a condition
 * with a null value matches it.
 */
using System.Collections.Generic;

namespace ValleRia.Cache
{
	/// <summary>
	/// Cache state held in a dictionary.
	/// </summary>
	public class MapState : ICacheState
	{
		private IDictionary<string, string> m_values;

		public MapState()
		{
			m_values = new Dictionary<string, string>();
		}

		public string this[string _name]
		{
			get
			{
				string value;
				return m_values.TryGetValue(_name, out value) ? value : null;
			}
			set
			{
				m_values[_name] = value;
			}
		}

		public bool Matches(IDictionary<string, string> _conditions)
		{
			foreach (KeyValuePair<string, string> condition in _conditions)
			{
				if (this[condition.Key] != condition.Value)
				{
					return false;
				}
			}
			// Reached when no condition differs, including for empty conditions.
			return true;
		}
	}
}
