/*
 * Turns the data of a server answer (JsonDataReader's plain form) into the ServerResponse*
 * classes. Cached answers have the same shape, so they go through the same methods. Resources,
 * game states and metrics are built by the domain factories; the contexts of a resource by the
 * config's ContextParserMgr.
 */
using System;
using System.Collections.Generic;
using Brimenex.Authentication;
using Brimenex.Content.Core.Parser;
using Brimenex.GameMetrics;
using Brimenex.Leaderboards;
using Brimenex.Resources;
using Brimenex.State;
using Brimenex.State.Factories;

namespace Brimenex.Servercomm.Json
{
	public class ServerResponseParser
	{
		private ContextParserMgr m_contextParser;

		public ServerResponseParser(ContextParserMgr _contextParser)
		{
			m_contextParser = _contextParser;
		}

		/// <summary>
		/// Reads the answer text; throws a FormatException when it is not a JSON object.
		/// </summary>
		public IDictionary<string, object> ReadAnswer(string _json)
		{
			IDictionary<string, object> data = JsonDataReader.Parse(_json) as IDictionary<string, object>;
			if(data == null)
			{
				throw new FormatException("The answer is not a JSON object");
			}
			return data;
		}

		/// <summary>
		/// The "status" of the answer by name; an unknown or missing name counts as SERVER_ERROR.
		/// </summary>
		public ServerResponseStatus ParseStatus(IDictionary<string, object> _data)
		{
			string name = JsonDataReader.GetString(_data, ServerResponseBasic.StatusKey, null);
			ServerResponseStatus status;
			if(name != null && Enum.TryParse<ServerResponseStatus>(name, out status))
			{
				return status;
			}
			return ServerResponseStatus.SERVER_ERROR;
		}

		public ServerResponseBasic ParseBasic(IDictionary<string, object> _data)
		{
			return new ServerResponseBasic(ParseStatus(_data), JsonDataReader.GetString(_data, ServerResponseBasic.MessageKey, null));
		}

		public ServerResponseResources ParseResources(IDictionary<string, object> _data)
		{
			List<GameResource> resources = new List<GameResource>();
			IList<object> list = JsonDataReader.GetList(_data, "resources");
			if(list != null)
			{
				foreach(object item in list)
				{
					IDictionary<string, object> resource = item as IDictionary<string, object>;
					if(resource != null)
					{
						resources.Add(GameResourceParser.Parse(resource, m_contextParser));
					}
				}
			}
			return new ServerResponseResources(ParseStatus(_data), resources);
		}

		public ServerResponseUserState ParseUserState(IDictionary<string, object> _data)
		{
			Dictionary<string, string> vars = null;
			IDictionary<string, object> env = JsonDataReader.GetObject(_data, "runtime_environment");
			if(env != null)
			{
				vars = new Dictionary<string, string>();
				foreach(KeyValuePair<string, object> pair in env)
				{
					vars[pair.Key] = pair.Value != null ? JsonDataReader.ToText(pair.Value) : null;
				}
			}
			return new ServerResponseUserState(ParseStatus(_data), ParseState(JsonDataReader.GetObject(_data, "game_state")), vars);
		}

		public ServerResponseGameMetrics ParseGameMetrics(IDictionary<string, object> _data)
		{
			MetricsContainer metrics = ParseMetrics(_data);
			return new ServerResponseGameMetrics(ParseStatus(_data), metrics != null ? metrics : new MetricsContainer());
		}

		/// <summary>
		/// The answer's "metrics" object, or null when it has none.
		/// </summary>
		public MetricsContainer ParseMetrics(IDictionary<string, object> _data)
		{
			IDictionary<string, object> metrics = JsonDataReader.GetObject(_data, "metrics");
			return metrics != null ? MetricsContainer.FromData(metrics) : null;
		}

		/// <summary>
		/// "tokens": a list of token strings (or objects with a "token" field).
		/// </summary>
		public ServerResponseTokenList ParseTokens(IDictionary<string, object> _data)
		{
			List<Token> tokens = new List<Token>();
			IList<object> list = JsonDataReader.GetList(_data, "tokens");
			if(list != null)
			{
				foreach(object item in list)
				{
					string id = item is IDictionary<string, object> ? JsonDataReader.GetString((IDictionary<string, object>)item, "token", null) : item as string;
					if(!string.IsNullOrEmpty(id))
					{
						tokens.Add(new Token(id));
					}
				}
			}
			return new ServerResponseTokenList(ParseStatus(_data), tokens);
		}

		public ServerResponseTransaction ParseTransaction(IDictionary<string, object> _data)
		{
			return new ServerResponseTransaction(ParseStatus(_data), JsonDataReader.GetString(_data, "transaction_id", string.Empty),
				ParseState(JsonDataReader.GetObject(_data, "game_state")), ParseState(JsonDataReader.GetObject(_data, "diff_state")));
		}

		/// <summary>
		/// "data": a list of {"leaderboard", "score", "rank", "total"}.
		/// </summary>
		public ServerResponseLeaderboardRankings ParseRankings(IDictionary<string, object> _data)
		{
			RankingInfoContainer rankings = new RankingInfoContainer();
			IList<object> list = JsonDataReader.GetList(_data, "data");
			if(list != null)
			{
				foreach(object item in list)
				{
					IDictionary<string, object> info = item as IDictionary<string, object>;
					if(info != null)
					{
						rankings.Add(new RankingInfo(JsonDataReader.GetString(info, "leaderboard", string.Empty), (float)JsonDataReader.GetNumber(info, "score", 0),
							(int)JsonDataReader.GetNumber(info, "rank", 0), (int)JsonDataReader.GetNumber(info, "total", 0)));
					}
				}
			}
			return new ServerResponseLeaderboardRankings(ParseStatus(_data), rankings);
		}

		private UserState ParseState(IDictionary<string, object> _gameState)
		{
			return _gameState != null ? UserStateFactory.Create(_gameState) : new UserState();
		}
	}
}
