using Brimenex.Core;


namespace Brimenex.GameMetrics
{
	/// <summary>
	/// Reads the metrics of whatever Luminus instance is current at the time of the call, so a
	/// holder created before Luminus is set up (or reset) still sees the live metrics.
	/// </summary>
	public class LazyMetricsProvider : IMetricsValueProvider
	{
		static readonly LazyMetricsProvider s_instance = new LazyMetricsProvider();

		LazyMetricsProvider()
		{
		}

		public static LazyMetricsProvider Instance
		{
			get { return s_instance; }
		}

		public T GetMetric<T>(string _metric, T _default)
		{
			return Luminus.Instance.GameMetricsMgr.GetMetric<T>(_metric, _default);
		}

		public bool HasMetric<T>(string _metric)
		{
			return Luminus.Instance.GameMetricsMgr.HasMetric<T>(_metric);
		}
	}
}
