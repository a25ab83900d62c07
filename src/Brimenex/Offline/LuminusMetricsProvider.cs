using Brimenex.Core;
using Brimenex.GameMetrics;

namespace Brimenex.Offline
{
	/// <summary>
	/// A copy of the metrics Luminus holds.
	/// </summary>
	public class LuminusMetricsProvider : IMetricsProvider
	{
		public MetricsContainer Metrics
		{
			get { return Luminus.Instance.GameMetricsMgr.Metrics; }
		}
	}
}
