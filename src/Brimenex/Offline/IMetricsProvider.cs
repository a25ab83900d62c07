using Brimenex.GameMetrics;

namespace Brimenex.Offline
{
	/// <summary>
	/// A copy of the current metrics, for offline commands to change.
	/// </summary>
	public interface IMetricsProvider
	{
		MetricsContainer Metrics { get; }
	}
}
