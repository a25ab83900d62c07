/*
 * Changes one metric locally, reports the new metrics and stores the command for sync.
 */
using ValleRia.Events;
using Brimenex.Commands;
using Brimenex.Events;
using Brimenex.GameMetrics;

namespace Brimenex.Offline
{
	public class OfflineMetricUpdateCommand : IExecutableCommand
	{
		private BasicCommand m_command;
		private IEventDispatcher m_dispatcher;
		private IMetricsProvider m_metricsProvider;

		public OfflineMetricUpdateCommand(BasicCommand _command, IEventDispatcher _dispatcher, IMetricsProvider _metricsProvider)
		{
			m_command = _command;
			m_dispatcher = _dispatcher;
			m_metricsProvider = _metricsProvider;
		}

		public void Execute()
		{
			MetricStateParams metricParams = m_command.Parameters as MetricStateParams;
			// Parameters of any other type only log a warning, so nothing is stored for sync and
			// no metrics event goes out.
			if(metricParams == null)
			{
				Brimenex.Core.Luminus.Logger.Warning("update_user_metric without metric parameters: " + m_command);
				return;
			}

			MetricsContainer metrics = m_metricsProvider.Metrics;
			new MetricModifyHelper().ModifyMetrics(metrics, new MetricModificationData(metricParams.Action, metricParams.Metric, metricParams.Value));
			// The command is queued for sync before the metrics are reported, and the same
			// container given to ModifyMetrics goes out in GameMetricsUpdate.
			m_dispatcher.DispatchEvent(new SaveForSynchronization(m_command));
			m_dispatcher.DispatchEvent(new GameMetricsUpdate(metrics));
		}
	}
}
