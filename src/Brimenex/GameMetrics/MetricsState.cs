/*
 * Keeps the metrics of one value type in a dictionary keyed by name. Lookups fall back to the
 * caller's default, and copies share no dictionary with their source.
 */
using System.Collections.Generic;

using ValleRia.Serialization;


namespace Brimenex.GameMetrics
{
	/// <summary>
	/// The metrics of one value type, by name.
	/// </summary>
	public class MetricsState<T> : ISerializable
	{
		Dictionary<string, T> m_values;


		public MetricsState()
		{
			m_values = new Dictionary<string, T>();
		}

		/// <summary>
		/// Copies the given dictionary, so later changes to either side don't show in the other;
		/// Clone relies on this.
		/// </summary>
		public MetricsState(IDictionary<string, T> _values)
		{
			m_values = new Dictionary<string, T>(_values);
		}

		public bool Has(string _metric)
		{
			return m_values.ContainsKey(_metric);
		}

		/// <summary>
		/// The default comes back only for a missing name. A stored 0 also returns 0, so use Has to
		/// tell the two apart.
		/// </summary>
		public T Get(string _metric, T _default)
		{
			T value;
			return m_values.TryGetValue(_metric, out value) ? value : _default;
		}

		/// <summary>
		/// Adds or overwrites; a null name throws, as Dictionary does.
		/// </summary>
		public void Set(string _metric, T _value)
		{
			m_values[_metric] = _value;
		}

		public MetricsState<T> Clone()
		{
			return new MetricsState<T>(m_values);
		}

		public SerializationData GetSerializationData()
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			foreach(KeyValuePair<string, T> entry in m_values)
			{
				data[entry.Key] = entry.Value;
			}
			return new SerializationData(data);
		}

		public override string ToString()
		{
			// Entries appear in dictionary enumeration order, for example "coins=5, level=2".
			return string.Join(", ", new List<KeyValuePair<string, T>>(m_values).ConvertAll(entry => entry.Key + "=" + entry.Value).ToArray());
		}
	}
}
