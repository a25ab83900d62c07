/*
 * Builds the parameters of one ranking request. Each constructor sets the request type, fills one
 * list and leaves the other empty, so serialization always sends all three keys: type,
 * leaderboards and scores.
 */
using System.Collections.Generic;
using ValleRia.Serialization;
using ValleRia.Utils;
using Brimenex.Commands;

namespace Brimenex.Leaderboards
{
	/// <summary>
	/// Parameters of "get_leaderboard_rankings": either leaderboards whose best-score rankings
	/// are wanted, or leaderboards with a score each whose ranking is wanted.
	/// </summary>
	public class LeaderboardRankingParams : AbstractCommandParams
	{
		/// <summary>
		/// RankingsReceived carries this value back, so listeners can tell which kind of request an
		/// answer belongs to.
		/// </summary>
		public enum RequestType
		{
			BestScores,
			CustomScores,
			NewScoreOnLeaderboard
		}

		RequestType m_type;
		IList<string> m_leaderboards;
		IList<Pair<string, float>> m_scores;

		public LeaderboardRankingParams(IList<string> _leaderboards)
		{
			m_type = RequestType.BestScores;
			m_leaderboards = _leaderboards;
			m_scores = new List<Pair<string, float>>();
		}

		public LeaderboardRankingParams(IList<Pair<string, float>> _leaderboardParams)
		{
			m_type = RequestType.CustomScores;
			m_leaderboards = new List<string>();
			m_scores = _leaderboardParams;
		}

		public LeaderboardRankingParams(string _leaderboard, float _newScore)
		{
			m_type = RequestType.NewScoreOnLeaderboard;
			m_leaderboards = new List<string>();
			// A single pair: this leaderboard with the score to rank.
			m_scores = new List<Pair<string, float>> { Pair.Create(_leaderboard, _newScore) };
		}

		public RequestType Type
		{
			get { return m_type; }
		}

		/// <summary>
		/// The pairs become a map from leaderboard to score, so a repeated leaderboard keeps its
		/// last score: ("a",10),("a",20) gives {"a":20}. A null list given to a constructor makes
		/// this method throw.
		/// </summary>
		public override SerializationData GetSerializationData()
		{
			Dictionary<string, object> scores = new Dictionary<string, object>();
			foreach (Pair<string, float> score in m_scores)
			{
				scores[score.First] = score.Second;
			}
			return new SerializationData(new Dictionary<string, object>
			{
				{"type", m_type.ToString()},
				{"leaderboards", new List<string>(m_leaderboards)},
				{"scores", scores}
			});
		}
	}
}
