/*
 * Runs a transaction rule locally on the current state and metrics. On success the new metrics and
 * state go out, the command is stored for sync, and TransactionComplete reports the result; a
 * refused or unsupported rule only reports its TransactionComplete.
 */
using ValleRia.Events;
using Brimenex.Commands;
using Brimenex.Events;
using Brimenex.Servercomm;
using Brimenex.Transactions;

namespace Brimenex.Offline
{
	public class OfflineTransactionCommand : IExecutableCommand
	{
		private BasicCommand m_command;
		private IEventDispatcher m_dispatcher;
		private ServerAnswerDispatcher m_answers;
		private RuleExecutionMgr m_ruleMgr;
		private IUserStateProvider m_stateProvider;
		private IMetricsProvider m_metricsProvider;

		public OfflineTransactionCommand(BasicCommand _command, IEventDispatcher _dispatcher, ServerAnswerDispatcher _answers, RuleExecutionMgr _ruleMgr,
		                                 IUserStateProvider _stateProvider, IMetricsProvider _metricsProvider)
		{
			m_command = _command;
			m_dispatcher = _dispatcher;
			m_answers = _answers;
			m_ruleMgr = _ruleMgr;
			m_stateProvider = _stateProvider;
			m_metricsProvider = _metricsProvider;
		}

		public void Execute()
		{
			TransactionParams transactionParams = m_command.Parameters as TransactionParams;
			if(transactionParams == null)
			{
				m_answers.DispatchFailure(m_command, new ServerResponseBasic(ServerResponseStatus.INVALID_REQUEST, "no transaction parameters"));
				return;
			}

			TransactionResults results = m_ruleMgr.ExecuteTransaction(transactionParams, m_stateProvider.GetUserState(), m_metricsProvider.Metrics);
			if(results.Success)
			{
				m_dispatcher.DispatchEvent(new SaveForSynchronization(m_command));
				m_dispatcher.DispatchEvent(new GameMetricsUpdate(results.Metrics));
				m_dispatcher.DispatchEvent(new UserStateChange(results.UserState, results.DiffState, null));
			}
			else
			{
				Brimenex.Core.Luminus.Logger.Info("Offline transaction " + transactionParams.rule + " not done: " + results.Result.status + " " + results.Result.message);
			}
			m_dispatcher.DispatchEvent(new TransactionComplete(results));
		}
	}
}
