/*
 * The complete metrics of the user (get_user_metrics, update_user_metric, a transaction).
 * GameMetricsMgr replaces its metrics with them.
 */
using ValleRia.Events;
using Brimenex.GameMetrics;

namespace Brimenex.Events
{
	public class GameMetricsUpdate : Event
	{
		public const string EVENT_ID = "GameMetricsUpdate";

		private MetricsContainer m_metrics;

		public GameMetricsUpdate(MetricsContainer _metrics) : base(EVENT_ID)
		{
			m_metrics = _metrics;
		}

		public MetricsContainer Metrics { get { return m_metrics; } }
	}
}
