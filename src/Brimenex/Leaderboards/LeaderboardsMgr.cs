using System;
using System.Collections.Generic;
using System.Linq;
using Brimenex.Commands;
using Brimenex.Core;
using Brimenex.Events;
using ValleRia.Collections;
using ValleRia.Events;
using ValleRia.Logging;
using ValleRia.Utils;
using SW = ValleRia.Core.SW;
using NMath = System.Math;
using System.Collections;

namespace Brimenex.Leaderboards {
	
	public class LeaderboardsMgr : EventDispatcher, ILeaderboardsMgr, IEventReceiver, IRankingProvider, IBestRankingProvider, ICustomRankingProvider {

		#region members

		const string kBestRankings = "brimenex_best_rankings";

		ICommandProcessorRunner				m_runner;
		IRankingStorage						m_rankings;
		IBestScoreProvider					m_bestScoreProvider;
		IRankingRequestOptimizer			m_optimizer;
		#endregion

		//- interface ---------------------------------------------------------

		public LeaderboardsMgr(ICommandProcessorRunner _runner, LeaderboardsConfig _config, IEventDispatcher _internalDispatcher, ValleRia.PersistentStorage.IPersistentStorage _persistentStorage) {
			m_runner = _runner;

			m_rankings = new PersistentStorageBasedRankingStorageDecorator(new MemoryRankingProvider(), _persistentStorage);
			m_bestScoreProvider = _config.BestScoreProvider;
            m_optimizer = _config.RequestOptimizer;

			_internalDispatcher.AddListener(this, int.MaxValue);
		}

		/// <summary>
		/// Sends a request for the current user's ranking for the specified leaderboards.
		/// The best rankings for each leaderboard are returned.
		/// </summary>
		/// <param name="_leaderboards">List of leaderboard IDs (string)</param>
		public void RequestRankings(IList<string> _leaderboards) {
			Logger.Info("Requesting rankings for leaderboards: " + string.Join(", ", _leaderboards.ToArray()));
			m_runner.RunCommand(CreateCommand(new LeaderboardRankingParams(_leaderboards)));
		}

		/// <summary>
		/// Sends a request for the current user's ranking for each leaderboard. Each leaderboard
		/// specifies a score not necessarily equal to the best score. The ranking for each of
		/// these scores is returned.
		/// </summary>
		/// <param name="_leaderboardParams">Parameters for the rankings</param>
		public void RequestRankings(IList<Pair<string, float>> _leaderboardParams) {
			Logger.Info("Requesting rankings for leaderboards: " + _leaderboardParams.Dump());
			m_runner.RunCommand(CreateCommand(new LeaderboardRankingParams(_leaderboardParams)));
		}

		/// <summary>
		/// Sends a request for the current user's best ranking for the specified leaderboard
		/// </summary>
		/// <param name="_leaderboard">The leaderboard ID</param>
		public void RequestRankings(string _leaderboard) {
			RequestRankings(new List<string>() {_leaderboard});
		}

		/// <summary>
		/// Sends a request for the current user's ranking for the specified leaderboard.
		/// It also makes sure the specified new score will be in the returned table.
		/// If the score is close enough to a score stored locally, the request will be skipped.
		/// The RankingsReceived event will be dispatched with the locally stored ranking in this case.
		/// </summary>
		/// <param name="_leaderboard">The leaderboard ID</param>
		/// <param name="_newScore">The new score</param>
		public void RequestRankings(string _leaderboard, float _newScore) {
			RankingInfo infoOfClosestScore = GetClosestRanking(_leaderboard, _newScore);
			if (infoOfClosestScore == null || m_optimizer.ShouldRefreshRankings(_leaderboard, _newScore, infoOfClosestScore.Score)) {
				m_runner.RunCommand(CreateCommand(new LeaderboardRankingParams(_leaderboard, _newScore)));
			} else {
				DispatchEvent(new RankingsReceived(new RankingInfoContainer(infoOfClosestScore), LeaderboardRankingParams.RequestType.NewScoreOnLeaderboard));
			}
		}

		/// <summary>
		/// Returns the ranking for the specified leaderboard and score, or null if it hasn't
		/// been retrieved yet.
		/// </summary>
		/// <param name="_leaderboardID">Leaderboard ID</param>
		/// <param name="_score">Score</param>
		public RankingInfo GetRanking(string _leaderboardID, float _score) {
			return m_rankings.GetRanking(_leaderboardID, _score);
		}

		/// <summary>
		/// Returns the best ranking for the specified leaderboard, or null if it hasn't
		/// been retrieved yet.
		/// </summary>
		/// <returns>The ranking.</returns>
		/// <param name="_leaderboardID">Leaderboard ID</param>
		public RankingInfo GetRanking(string _leaderboardID) {
			return m_rankings.GetRanking(_leaderboardID);
		}

		/// <summary>
		/// Returns the ranking corresponding to the closest score to the one passed.
		/// If the exact score passed is stored, returns that, otherwise returns the
		/// closest one (using the Diff method).
		/// </summary>
		/// <param name="_leaderboardID">Leaderboard ID</param>
		/// <param name="_score">Score</param>
		public RankingInfo GetClosestRanking(string _leaderboardID, float _score) {
			return m_rankings.GetClosestRanking(_leaderboardID, _score);
		}
		
		/// <summary>
		/// If a closest ranking exists for the specified leaderboard and score (using GetClosestRanking)
		/// and that the score is close enough according to the RequestOptimizer, returns that ranking.
		/// Otherwise, returns null.
		/// </summary>
		/// <param name="_leaderboardID">The leaderboard ID</param>
		/// <param name="_score">The score</param>
		public RankingInfo GetClosestRankingOrNull(string _leaderboardID, float _score) {
			RankingInfo info = GetClosestRanking(_leaderboardID, _score);
			if (info == null) {
				return null;
			}
			if (m_optimizer.ScoresAreClose(_score, info.Score)) {
				return info;
			}
			return null;
		}
		
		/// <summary>
		/// Returns the best score for all locally stored leaderboards.
		/// </summary>
		public RankingInfoContainer GetBestRankings() {
			return m_rankings.GetBestRankings();
		}

		//- Private -----------------------------------------------------------

		private BasicCommand CreateCommand(LeaderboardRankingParams _params) {
			return new BasicCommand("get_leaderboard_rankings", _params);
		}

		private void HandleNewRankings(RankingsReceived _event) {
			
			Logger.Info("RankingsReceived type=" + _event.RequestType + ", rankings=" + _event.Rankings);
			
			if (_event.RequestType == LeaderboardRankingParams.RequestType.NewScoreOnLeaderboard) {
				m_rankings.AddCustomScoreRankings(_event.Rankings);
				CheckAddBestScores(_event.Rankings);
			} else {
				m_rankings.AddBestScoreRankings(_event.Rankings);
			}
		}

		private void CheckAddBestScores(RankingInfoContainer _rankings) {
			foreach (RankingInfo rankingInfo in _rankings.Rankings) {
				float score = rankingInfo.Score;
				string leaderboard = rankingInfo.LeaderboardID;
				if (score >= m_bestScoreProvider.GetBestScore(leaderboard)) {
					m_rankings.AddBestScoreRanking(rankingInfo);
				}
			}
		}

		//- IEventReceiver impl -----------------------------------------------

		public void notify(Event _event) {

			if (_event.type == RankingsReceived.Type) {
				HandleNewRankings(_event as RankingsReceived);
				DispatchEvent(_event);
			}
		}
	}
}
