/*
 * Runs the client's commands locally when it is offline:
 *   login, send_auth_method: answered GO_OFFLINE; login also tells the auth flow it is offline;
 *   get_resource_list, get_game_state, get_user_metrics: answered from the cache (which falls back
 *     to the bundled defaults on a first run);
 *   execute_transaction: the rule runs locally through the rule manager (a rule it has no executor
 *     for, such as buy_iap, answers NOT_SUPPORTED_OFFLINE);
 *   update_user_metric: the metric is changed locally.
 * Transactions and metric updates that went through are stored for synchronization.
 */
using ValleRia.Cache;
using ValleRia.Events;
using Brimenex.Commands;
using Brimenex.Servercomm;
using Brimenex.Transactions;

namespace Brimenex.Offline
{
	public class OfflineCommandFactory : IExecutableCommandFactory
	{
		private IEventDispatcher m_dispatcher;
		private CacheCoordinator m_cache;
		private ServerAnswerDispatcher m_answers;
		private RuleExecutionMgr m_ruleMgr;
		private IUserStateProvider m_stateProvider;
		private IMetricsProvider m_metricsProvider;

		public OfflineCommandFactory(IEventDispatcher _dispatcher, CacheCoordinator _cache, ServerAnswerDispatcher _answers, RuleExecutionMgr _ruleMgr,
		                             IUserStateProvider _stateProvider, IMetricsProvider _metricsProvider)
		{
			m_dispatcher = _dispatcher;
			m_cache = _cache;
			m_answers = _answers;
			m_ruleMgr = _ruleMgr;
			m_stateProvider = _stateProvider;
			m_metricsProvider = _metricsProvider;
		}

		/// <summary>
		/// Whether a command that ran offline is kept to be sent to the server later.
		/// </summary>
		public static bool IsStoredForSync(string _commandName)
		{
			return _commandName == "execute_transaction" || _commandName == "update_user_metric";
		}

		public IExecutableCommand CreateCommand(BasicCommand _cmd)
		{
			switch(_cmd.Name)
			{
				case "login":
				case "send_auth_method":
					return new OfflineLoginCommand(_cmd, m_dispatcher, m_answers);
				case "get_resource_list":
				case "get_game_state":
				case "get_user_metrics":
					return new CachedAnswerCommand(_cmd, m_cache, m_answers);
				case "execute_transaction":
					return new OfflineTransactionCommand(_cmd, m_dispatcher, m_answers, m_ruleMgr, m_stateProvider, m_metricsProvider);
				case "update_user_metric":
					return new OfflineMetricUpdateCommand(_cmd, m_dispatcher, m_metricsProvider);
				default:
					return null;
			}
		}
	}
}
