using ValleRia.Events;

using Brimenex.Events;


namespace Brimenex.GameMetrics
{
	/// <summary>
	/// Holds the user's current metrics. It listens on Luminus' internal dispatcher, where each
	/// GameMetricsUpdate brings the whole set (from the server, the cache, or a transaction).
	/// </summary>
	public class GameMetricsMgr : IMetricsValueProvider, IEventReceiver
	{
		MetricsContainer m_metrics;


		public GameMetricsMgr()
		{
			m_metrics = new MetricsContainer();
		}

		public T GetMetric<T>(string _metric, T _default)
		{
			return m_metrics.GetMetric<T>(_metric, _default);
		}

		public bool HasMetric<T>(string _metric)
		{
			return m_metrics.HasMetric<T>(_metric);
		}

		/// <summary>
		/// A copy of the current metrics, for rules to work on.
		/// </summary>
		public MetricsContainer Metrics
		{
			get { return m_metrics.Clone(); }
		}

		public void notify(Event _event)
		{
			if(_event.type == "GameMetricsUpdate")
			{
				GameMetricsUpdate update = _event as GameMetricsUpdate;
				if(update.Metrics != null)
				{
					m_metrics = update.Metrics.Clone();
				}
			}
		}

		public override string ToString()
		{
			return string.Format("[GameMetricsMgr: {0}]", m_metrics);
		}
	}
}
