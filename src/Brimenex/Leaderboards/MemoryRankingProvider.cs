using System;
using System.Linq;
using System.Collections.Generic;
using NMath = System.Math;

namespace Brimenex.Leaderboards {

	public class MemoryRankingProvider : IRankingStorage {
		
		//- members -----------------------------------------------------------

		IDictionary<string, RankingInfo> m_bestScoreRankings;
		IDictionary<string, RankingInfo> m_customScoreRankings;

		//- interface ---------------------------------------------------------

		public MemoryRankingProvider() {
			m_bestScoreRankings = new Dictionary<string, RankingInfo>();
			m_customScoreRankings = new Dictionary<string, RankingInfo>();
		}

		/// <summary>
		/// Adds the specified ranking information to the local user.
		/// </summary>
		/// <param name="_info">Ranking information.</param>
		public void AddBestScoreRanking(RankingInfo _info) {
			m_bestScoreRankings[_info.LeaderboardID] = _info;
		}

		/// <summary>
		/// Adds the specified ranking information to the local user.
		/// </summary>
		/// <param name="_info">Ranking information.</param>
		public void AddCustomScoreRanking(RankingInfo _info) {
			m_customScoreRankings[GetCompositeKey(_info.LeaderboardID, _info.Score)] = _info;
		}

		/// <summary>
		/// Adds the specified rankings to the local user.
		/// </summary>
		/// <param name="_container">Rankings.</param>
		public void AddCustomScoreRankings(RankingInfoContainer _container) {
			foreach (var info in _container.Rankings) {
				AddCustomScoreRanking(info);
			}
		}

		/// <summary>
		/// Adds the specified rankings to the local user.
		/// </summary>
		/// <param name="_container">Container.</param>
		public void AddBestScoreRankings(RankingInfoContainer _container) {
			foreach (var info in _container.Rankings) {
				AddBestScoreRanking(info);
			}
		}

		/// <summary>
		/// Return the user's best ranking for the specified leaderboard ID. If
		/// the user doesn't have an existing score for that leaderboard, null is returned.
		/// </summary>
		/// <returns>The ranking.</returns>
		/// <param name="_leaderboardID">Leaderboard ID.</param>
		public RankingInfo GetRanking(string _leaderboardID) {
			RankingInfo val;
			if (!m_bestScoreRankings.TryGetValue(_leaderboardID, out val)) {
				return null;
			}
			return val;
		}

		/// <summary>
		/// Return the user's ranking for the specified leaderboard ID and score.
		/// If the user doesn't have an existing score for that leaderboard, null is returned.
		/// </summary>
		/// <returns>The ranking.</returns>
		/// <param name="_leaderboardID">Leaderboard ID.</param>
		/// <param name="_score">Score.</param>
		public RankingInfo GetRanking(string _leaderboardID, float _score) {
			RankingInfo val;
			string key = GetCompositeKey(_leaderboardID, _score);
			
			if (!m_customScoreRankings.TryGetValue(key, out val)) {
				return null;
			}
			
			return val;
		}

		/// <summary>
		/// Return the user's ranking for the specified leaderboard ID whose score is the
		/// closest to the specified one, looking at both the custom score rankings and
		/// the best ranking of that leaderboard.
		/// If none of these exist, null is returned.
		/// </summary>
		/// <param name="_leaderboardID">Leaderboard ID.</param>
		/// <param name="_score">Score.</param>
		public RankingInfo GetClosestRanking(string _leaderboardID, float _score) {
			float diff = float.MaxValue;
			RankingInfo closestInfo = null;

			IList<RankingInfo> custom = m_customScoreRankings.Values.ToList();
			RankingInfo best = GetRanking(_leaderboardID);
			if (best != null) {
				custom.Add(best);
			}

			foreach (RankingInfo info in custom) {
				if (info.LeaderboardID != _leaderboardID) {
					continue;
				}
				
				float currentDiff = _score - info.Score;
				if (diff == float.MaxValue || NMath.Abs(currentDiff) < NMath.Abs(diff)) {
					diff = currentDiff;
					closestInfo = info;
				}

			}

			return closestInfo;
		}

		/// <summary>
		/// Returns all the best scores for the current user
		/// </summary>
		public RankingInfoContainer GetBestRankings()
		{
			return new RankingInfoContainer (m_bestScoreRankings.ToList ().ConvertAll (item => item.Value));
		}

		private string GetCompositeKey(string _leaderboardID, float _score) {
			return _leaderboardID + "_" + _score.ToString("0.000");
		}
	}
}
