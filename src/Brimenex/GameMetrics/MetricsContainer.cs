/*
 * Holds the int, float and string stores of a user and moves them to and from nested dictionaries.
 * FromData fills a new container section by section, GetSerializationData writes the stores back
 * under the same three keys, and the generic GetMetric and HasMetric route by T to one store.
 * Clone gives a container whose stores can change without touching this one's.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using ValleRia.Serialization;


namespace Brimenex.GameMetrics
{
	/// <summary>
	/// A user's metrics, kept by value type. In data: {"int": {...}, "float": {...}, "string": {...}}.
	/// Rules change a copy of it; GameMetricsMgr holds the current one.
	/// </summary>
	public class MetricsContainer : IMetricsValueProvider, ISerializable
	{
		/// <summary>
		/// FromData and GetSerializationData both use these keys, so data written out can be read
		/// back in.
		/// </summary>
		const string IntKey = "int";
		const string FloatKey = "float";
		const string StringKey = "string";

		MetricsState<float> m_floats;
		MetricsState<int> m_ints;
		MetricsState<string> m_strings;


		public MetricsContainer() : this(new MetricsState<float>(), new MetricsState<int>(), new MetricsState<string>())
		{
		}

		public MetricsContainer(MetricsState<float> _floats, MetricsState<int> _ints, MetricsState<string> _strings)
		{
			// Null stores are replaced by empty ones, so the three properties never return null.
			m_floats = _floats ?? new MetricsState<float>();
			m_ints = _ints ?? new MetricsState<int>();
			m_strings = _strings ?? new MetricsState<string>();
		}

		public static MetricsContainer FromData(IDictionary<string, object> _data)
		{
			MetricsContainer result = new MetricsContainer();
			// Null data gives an empty container rather than an error.
			if(_data == null)
			{
				return result;
			}
			foreach(KeyValuePair<string, object> entry in Section(_data, IntKey))
			{
				// Convert.ToInt32 rounds a stored double to nearest even (3.5 gives 4) and throws
				// on non-numeric text or a value out of int range. Any throw ends the whole read.
				result.m_ints.Set(entry.Key, Convert.ToInt32(entry.Value, CultureInfo.InvariantCulture));
			}
			foreach(KeyValuePair<string, object> entry in Section(_data, FloatKey))
			{
				result.m_floats.Set(entry.Key, Convert.ToSingle(entry.Value, CultureInfo.InvariantCulture));
			}
			foreach(KeyValuePair<string, object> entry in Section(_data, StringKey))
			{
				// A null value stays null, because Convert.ToString would turn it into an empty
				// string.
				result.m_strings.Set(entry.Key, entry.Value == null ? null : Convert.ToString(entry.Value, CultureInfo.InvariantCulture));
			}
			return result;
		}

		/// <summary>
		/// A missing key, or a value that is not an IDictionary&lt;string, object&gt;, yields an
		/// empty dictionary, so a bad section reads as no metrics.
		/// </summary>
		static IDictionary<string, object> Section(IDictionary<string, object> _data, string _key)
		{
			object section;
			_data.TryGetValue(_key, out section);
			return section as IDictionary<string, object> ?? new Dictionary<string, object>();
		}

		public MetricsState<float> FloatMetrics { get { return m_floats; } }
		public MetricsState<int> IntMetrics { get { return m_ints; } }
		public MetricsState<string> StringMetrics { get { return m_strings; } }

		public T GetMetric<T>(string _metric, T _default)
		{
			return GetState<T>().Get(_metric, _default);
		}

		public bool HasMetric<T>(string _metric)
		{
			return GetState<T>().Has(_metric);
		}

		/// <summary>
		/// Each cast yields a store only when T is exactly that store's value type; for any other T
		/// it yields null.
		/// </summary>
		MetricsState<T> GetState<T>()
		{
			switch(GameMetricsConsts.GetMetricType<T>())
			{
				case MetricType.INT:
					return m_ints as MetricsState<T>;
				case MetricType.FLOAT:
					return m_floats as MetricsState<T>;
				default:
					return m_strings as MetricsState<T>;
			}
		}

		/// <summary>
		/// Each store is rebuilt from a copy of its dictionary, so Set on the clone leaves this
		/// container unchanged.
		/// </summary>
		public MetricsContainer Clone()
		{
			return new MetricsContainer(m_floats.Clone(), m_ints.Clone(), m_strings.Clone());
		}

		public SerializationData GetSerializationData()
		{
			return new SerializationData(new Dictionary<string, object>
			{
				{IntKey, m_ints},
				{FloatKey, m_floats},
				{StringKey, m_strings}
			});
		}

		public override string ToString()
		{
			return string.Format("[MetricsContainer: Ints=({0}), Floats=({1}), Strings=({2})]", m_ints, m_floats, m_strings);
		}
	}
}
