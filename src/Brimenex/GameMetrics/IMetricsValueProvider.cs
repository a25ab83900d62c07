namespace Brimenex.GameMetrics
{
	/// <summary>
	/// Read access to the user's metrics. T is int, float or string.
	/// </summary>
	public interface IMetricsValueProvider
	{
		T GetMetric<T>(string _metric, T _default);
		bool HasMetric<T>(string _metric);
	}
}
