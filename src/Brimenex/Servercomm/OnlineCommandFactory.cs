/*
 * Runs commands against the backend. This is the one place that fixes how the client talks to it:
 *
 * Request: one HTTP POST per command to <server url><command name> (the server url ends with "/",
 * e.g. http://127.0.0.1:8080/get_game_state), Content-Type application/json, body
 *   {"command": name, "game_id": ..., "device_id": ..., "user_token": ... ("" before login),
 *    "params": {...}}
 * where params is the serialization data of the command's parameters:
 *   login: {"auth": null or {"method", "id", "metadata"}, "create_new": bool}
 *   send_auth_method: {"method", "id", "metadata"}
 *   execute_transaction: TransactionParams' data (rule, resources, params)
 *   update_user_metric: MetricStateParams' data; get_leaderboard_rankings: LeaderboardRankingParams'
 *   get_resource_list, get_game_state, get_user_metrics: {}
 * Answer: a JSON object with "status" (a ServerResponseStatus name; "message" optional) and, when
 * OK, per command:
 *   login: "tokens": ["<user token>", ...] (empty: no profile for it)
 *   get_resource_list: "resources": [resource, ...] (shape of U13DefaultResourcesRelease)
 *   get_game_state: "game_state": {"state": {name: {"count", "user_data"}}, "modified", "version"},
 *                   "runtime_environment": {name: value}
 *   get_user_metrics, update_user_metric: "metrics": the MetricsContainer data
 *   execute_transaction: "transaction_id", "game_state", "diff_state" (both shaped like game_state),
 *                        "metrics"
 *   get_leaderboard_rankings: "data": [{"leaderboard", "score", "rank", "total"}]
 * No answer at all gives NO_CONNECTION (NOT_RESOLVED when the host is unknown, SERVER_ERROR for an
 * unreadable answer).
 */
using System.Collections.Generic;
using ValleRia.Serialization;
using Brimenex.Commands;
using Brimenex.Core;

namespace Brimenex.Servercomm
{
	public class OnlineCommandFactory : IExecutableCommandFactory
	{
		private IHttpRequestFactory m_requestFactory;
		private IIdentificationInfoProvider m_idProvider;
		private ISerializer m_serializer;
		private ServerAnswerDispatcher m_answers;

		public OnlineCommandFactory(IHttpRequestFactory _requestFactory, IIdentificationInfoProvider _idProvider, ISerializer _serializer, ServerAnswerDispatcher _answers)
		{
			m_requestFactory = _requestFactory;
			m_idProvider = _idProvider;
			m_serializer = _serializer;
			m_answers = _answers;
		}

		public IExecutableCommand CreateCommand(BasicCommand _cmd)
		{
			return new OnlineCommand(_cmd, m_requestFactory, m_answers, FormatRequest(_cmd));
		}

		private string FormatRequest(BasicCommand _cmd)
		{
			return m_serializer.Serialize(new Dictionary<string, object>
			{
				{ "command", _cmd.Name },
				{ "game_id", m_idProvider.GameId },
				{ "device_id", m_idProvider.DeviceId },
				{ "user_token", m_idProvider.UserToken != null ? m_idProvider.UserToken : string.Empty },
				{ "params", _cmd.GetParamsData() }
			});
		}
	}
}
