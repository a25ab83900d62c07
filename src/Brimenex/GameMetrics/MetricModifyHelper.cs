/*
 * Turns one text-valued modification into a typed change of a MetricsContainer. ModifyMetrics asks
 * GetMetricType which of the three stores the metric belongs to, parses the text for that store,
 * and passes it with an addition function to the generic Modify, which reads the stored value and
 * applies the action. Numbers add arithmetically; strings concatenate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;


namespace Brimenex.GameMetrics
{
	/// <summary>
	/// Applies metric modifications to a MetricsContainer. A metric keeps the type it is stored
	/// with; a new one is an int when its value reads as an integer, a float when it reads as a
	/// number, otherwise a string.
	/// </summary>
	public class MetricModifyHelper
	{
		public void ModifyMetrics(MetricsContainer _container, MetricModificationData _data)
		{
			string metric = _data.Metric;
			switch(GetMetricType(_container, _data))
			{
				case MetricType.INT:
					// Math.Round rounds ties to even, so "7.6" gives 8 and "2.5" gives 2. A
					// non-numeric value for a metric already stored as a number makes double.Parse
					// throw before anything is set.
					Modify(_container.IntMetrics, metric, _data.Action, (int)Math.Round(ParseNumber(_data.Value)), (a, b) => a + b);
					break;
				case MetricType.FLOAT:
					Modify(_container.FloatMetrics, metric, _data.Action, (float)ParseNumber(_data.Value), (a, b) => a + b);
					break;
				default:
					Modify(_container.StringMetrics, metric, _data.Action, _data.Value, (a, b) => a + b);
					break;
			}
		}

		static MetricType GetMetricType(MetricsContainer _container, MetricModificationData _data)
		{
			// The stores are checked in this order, so a name present in more than one store is
			// treated as an int first.
			if(_container.IntMetrics.Has(_data.Metric))
			{
				return MetricType.INT;
			}
			if(_container.FloatMetrics.Has(_data.Metric))
			{
				return MetricType.FLOAT;
			}
			if(_container.StringMetrics.Has(_data.Metric))
			{
				return MetricType.STRING;
			}
			int intValue;
			double number;
			// For example, "42" is INT, while "4.2" and "2147483648" (past the int range) are
			// FLOAT, and "abc" or null is STRING.
			if(int.TryParse(_data.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
			{
				return MetricType.INT;
			}
			if(double.TryParse(_data.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return MetricType.FLOAT;
			}
			return MetricType.STRING;
		}

		static double ParseNumber(string _value)
		{
			return double.Parse(_value, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		static void Modify<T>(MetricsState<T> _state, string _metric, MetricModifyAction _action, T _value, Func<T, T, T> _add)
		{
			// This is read apart from current because default(T) (0, 0f or null) can't tell a
			// missing metric from one stored as that value. With 5 stored, ADD 3 gives 8,
			// REPLACE_GT 3 keeps 5 and REPLACE_GT 7 sets 7.
			bool stored = _state.Has(_metric);
			T current = _state.Get(_metric, default(T));
			switch(_action)
			{
				case MetricModifyAction.REPLACE:
					_state.Set(_metric, _value);
					break;
				case MetricModifyAction.REPLACE_GT:
					if(!stored || Comparer<T>.Default.Compare(_value, current) > 0)
					{
						_state.Set(_metric, _value);
					}
					break;
				case MetricModifyAction.ADD:
					_state.Set(_metric, stored ? _add(current, _value) : _value);
					break;
			}
		}
	}
}
