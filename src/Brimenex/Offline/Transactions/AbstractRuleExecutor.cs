using System.Collections.Generic;

using Brimenex.Commands;
using Brimenex.GameMetrics;
using Brimenex.Resources;
using Brimenex.State;
using Brimenex.Transactions;


namespace Brimenex.Offline.Transactions
{
	/// <summary>
	/// A rule that runs a transaction on the client. It changes _selectedState (a copy of the
	/// user's state that becomes the new state), records the same changes in _diffState, and
	/// may change _metrics (a copy of the user's metrics). RuleExecutionMgr runs it.
	/// </summary>
	public abstract class AbstractRuleExecutor
	{
		IList<string> m_ruleIDs;
		IResourceMgr m_resourceMgr;
		IRuntimeEnvMgr m_runtimeEnvironment;
		MetricModifyHelper m_metricModHelper;


		protected AbstractRuleExecutor(List<string> _ruleIDs, IResourceMgr _resourceMgr, IRuntimeEnvMgr _runtimeEnvironment, MetricModifyHelper _metricModHelper)
		{
			m_ruleIDs = _ruleIDs;
			m_resourceMgr = _resourceMgr;
			m_runtimeEnvironment = _runtimeEnvironment;
			m_metricModHelper = _metricModHelper;
		}

		/// <summary>
		/// The rule IDs this executor serves.
		/// </summary>
		public IList<string> RuleIDs
		{
			get { return m_ruleIDs; }
		}

		public abstract RuleExecutionResult ExecuteTransaction(TransactionParams _params, IResourceCollection _selectedState, IResourceCollection _diffState, MetricsContainer _metrics);

		protected IResourceMgr GetResourceMgr()
		{
			return m_resourceMgr;
		}

		protected IRuntimeEnvMgr GetRuntimeEnvironment()
		{
			return m_runtimeEnvironment;
		}

		protected MetricModifyHelper GetMetricsModificationHelper()
		{
			return m_metricModHelper;
		}

		public override string ToString()
		{
			return string.Format("[{0}: Rules={1}]", GetType().Name, string.Join(",", new List<string>(m_ruleIDs).ToArray()));
		}
	}
}
