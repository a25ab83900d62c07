/*
 * Turns the answer to a command into the events the rest of the client reacts to, for the online
 * factory (answers from the server) and the offline one (answers from the cache), so both report
 * alike:
 *   get_resource_list -> ResourcesChange; get_game_state -> UserStateChange;
 *   get_user_metrics, update_user_metric -> GameMetricsUpdate; login -> TokensReceived;
 *   send_auth_method -> AuthSubmitResult; execute_transaction -> GameMetricsUpdate,
 *   UserStateChange, TransactionComplete; get_leaderboard_rankings -> RankingsReceived.
 * A status other than OK gives a ServerError plus the failure event of the command, except for the
 * failures the error handlers repeat the command on (see ConfigRecipe): the repeat reports then.
 */
using System.Collections.Generic;
using ValleRia.Events;
using Brimenex.Commands;
using Brimenex.Events;
using Brimenex.GameMetrics;
using Brimenex.Leaderboards;
using Brimenex.Servercomm.Json;
using Brimenex.Transactions;

namespace Brimenex.Servercomm
{
	public class ServerAnswerDispatcher
	{
		private IEventDispatcher m_dispatcher;
		private ServerResponseParser m_parser;

		public ServerAnswerDispatcher(IEventDispatcher _dispatcher, ServerResponseParser _parser)
		{
			m_dispatcher = _dispatcher;
			m_parser = _parser;
		}

		public ServerResponseParser Parser { get { return m_parser; } }

		/// <summary>
		/// Dispatches the events for an answer; _online tells whether it came from the server.
		/// </summary>
		public void Dispatch(BasicCommand _cmd, IDictionary<string, object> _answer, bool _online)
		{
			ServerResponseBasic basic = m_parser.ParseBasic(_answer);
			if(basic.Status != ServerResponseStatus.OK)
			{
				DispatchFailure(_cmd, basic);
				return;
			}

			switch(_cmd.Name)
			{
				case "get_resource_list":
					m_dispatcher.DispatchEvent(new ResourcesChange(m_parser.ParseResources(_answer).Resources, _online));
					break;
				case "get_game_state":
					ServerResponseUserState state = m_parser.ParseUserState(_answer);
					m_dispatcher.DispatchEvent(new UserStateChange(state.State, null, state.Vars));
					break;
				case "get_user_metrics":
				case "update_user_metric":
					m_dispatcher.DispatchEvent(new GameMetricsUpdate(m_parser.ParseGameMetrics(_answer).Metrics));
					break;
				case "login":
					m_dispatcher.DispatchEvent(new TokensReceived(m_parser.ParseTokens(_answer).Tokens));
					break;
				case "send_auth_method":
					m_dispatcher.DispatchEvent(new AuthSubmitResult(true));
					break;
				case "execute_transaction":
					DispatchTransaction(_cmd, m_parser.ParseTransaction(_answer), m_parser.ParseMetrics(_answer));
					break;
				case "get_leaderboard_rankings":
					LeaderboardRankingParams rankingParams = _cmd.Parameters as LeaderboardRankingParams;
					if(rankingParams != null)
					{
						m_dispatcher.DispatchEvent(new RankingsReceived(m_parser.ParseRankings(_answer).Rankings, rankingParams.Type));
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Reports a command that failed: ServerError, and what waits on the command learns of it.
		/// </summary>
		public void DispatchFailure(BasicCommand _cmd, ServerResponseBasic _response)
		{
			m_dispatcher.DispatchEvent(new ServerError(_cmd, _response));
			if(IsRepeated(_response.Status))
			{
				return;
			}
			if(_cmd.Name == "send_auth_method")
			{
				m_dispatcher.DispatchEvent(new AuthSubmitResult(false));
			}
			else if(_cmd.Name == "execute_transaction" && _cmd.Parameters is TransactionParams)
			{
				RuleExecutionResult result = new RuleExecutionResult(false, _response.Status, _response.Message, RuleExecutionResult.AdditionalDirective.DIR_NONE);
				m_dispatcher.DispatchEvent(new TransactionComplete(new TransactionResults(result, _cmd.Parameters as TransactionParams)));
			}
		}

		private static bool IsRepeated(ServerResponseStatus _status)
		{
			return _status == ServerResponseStatus.NO_CONNECTION || _status == ServerResponseStatus.NOT_RESOLVED
				|| _status == ServerResponseStatus.INVALID_USER_ID || _status == ServerResponseStatus.INVALID_DEVICE_ID;
		}

		/// <summary>
		/// A stored command that is synced later carries plain parameters; its TransactionComplete
		/// went out when it ran offline, so only the new state and metrics are reported then.
		/// </summary>
		private void DispatchTransaction(BasicCommand _cmd, ServerResponseTransaction _response, MetricsContainer _metrics)
		{
			if(_metrics != null)
			{
				m_dispatcher.DispatchEvent(new GameMetricsUpdate(_metrics));
			}
			m_dispatcher.DispatchEvent(new UserStateChange(_response.userState, _response.diffState, null));

			TransactionParams transactionParams = _cmd.Parameters as TransactionParams;
			if(transactionParams != null)
			{
				RuleExecutionResult result = Brimenex.Offline.Transactions.RuleUtils.Succeed();
				TransactionResults results = new TransactionResults(result, transactionParams, _response.userState, _response.diffState, _metrics != null ? _metrics : new MetricsContainer());
				m_dispatcher.DispatchEvent(new TransactionComplete(results));
			}
		}
	}
}
