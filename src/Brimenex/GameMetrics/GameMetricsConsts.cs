using System;

namespace Brimenex.GameMetrics
{
	/// <summary>
	/// Maps a C# type to the metric type that stores it.
	/// </summary>
	public static class GameMetricsConsts
	{
		public static MetricType GetMetricType<T>()
		{
			if(typeof(T) == typeof(int))
			{
				return MetricType.INT;
			}
			if(typeof(T) == typeof(float))
			{
				return MetricType.FLOAT;
			}
			if(typeof(T) == typeof(string))
			{
				return MetricType.STRING;
			}
			throw new ArgumentException("Metrics cannot hold values of type " + typeof(T));
		}
	}
}
