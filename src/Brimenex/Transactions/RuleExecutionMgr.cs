using System;
using System.Collections.Generic;

using ValleRia.Logging;

using Brimenex.Commands;
using Brimenex.GameMetrics;
using Brimenex.Offline.Transactions;
using Brimenex.Servercomm;
using Brimenex.State;


namespace Brimenex.Transactions
{
	/// <summary>
	/// Runs transactions locally with the rule executors registered by rule ID (the config
	/// registers "buy" and "collect", the game its own rules). A rule works on copies of the
	/// user's state and metrics; only a successful run hands its copies back in the results.
	/// </summary>
	public class RuleExecutionMgr
	{
		Dictionary<string, AbstractRuleExecutor> m_executors;


		public RuleExecutionMgr()
		{
			m_executors = new Dictionary<string, AbstractRuleExecutor>();
		}

		/// <summary>
		/// Throws ArgumentException when the ID is taken or the executor does not serve it.
		/// </summary>
		public void RegisterExecutor(string _ruleID, AbstractRuleExecutor _executor)
		{
			if(!_executor.RuleIDs.Contains(_ruleID))
			{
				throw new ArgumentException("Executor " + _executor + " does not execute rule '" + _ruleID + "'");
			}
			m_executors.Add(_ruleID, _executor);
		}

		public TransactionResults ExecuteTransaction(TransactionParams _params, UserState _state, MetricsContainer _metrics)
		{
			AbstractRuleExecutor executor;
			if(!m_executors.TryGetValue(_params.rule, out executor))
			{
				return new TransactionResults(new RuleExecutionResult(false, ServerResponseStatus.NOT_SUPPORTED_OFFLINE, "Rule '" + _params.rule + "' cannot run locally", RuleExecutionResult.AdditionalDirective.DIR_NONE), _params);
			}

			UserState selectedState = _state.Clone();
			BasicState diffState = new BasicState();
			MetricsContainer metrics = _metrics.Clone();
			RuleExecutionResult result;
			try
			{
				result = executor.ExecuteTransaction(_params, selectedState, diffState, metrics);
			}
			catch(Exception e)
			{
				Logger.Error("Rule '" + _params.rule + "' failed: " + e);
				result = RuleUtils.Fail(e.Message);
			}

			if(!result.success)
			{
				return new TransactionResults(result, _params);
			}
			selectedState.SetVersion(selectedState.Version + 1);
			selectedState.SetDateModified(DateTime.UtcNow);
			return new TransactionResults(result, _params, selectedState, diffState, metrics);
		}
	}
}
