/*
 * Wraps another ranking storage and mirrors its best-score rankings into persistent storage under
 * one key. Reads and custom-score additions go straight to the wrapped storage. Only best-score
 * additions call Save, which rewrites the whole best-ranking set. The constructor calls Load, so
 * rankings saved in an earlier session are in the wrapped storage before any caller uses it. Each
 * ranking is stored as comma-separated fields, and rankings are joined with '|'.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ValleRia.PersistentStorage;
using ValleRia.Utils.String;
using System.Globalization;

namespace Brimenex.Leaderboards {


	public class PersistentStorageBasedRankingStorageDecorator : IRankingStorage {
		
		const string kBestRankings = "brimenex_best_rankings";

		IRankingStorage m_internalStorage;
		IPersistentStorage m_persistentStorage;
		
		public PersistentStorageBasedRankingStorageDecorator(IRankingStorage _internalStorage, IPersistentStorage _persistentStorage) {
			m_internalStorage = _internalStorage;
			m_persistentStorage = _persistentStorage;
			// Load goes through AddBestScoreRankings, which also calls Save, so the loaded set is
			// written back once during construction.
			Load();
		}

		public void AddBestScoreRanking(RankingInfo _info) {
			m_internalStorage.AddBestScoreRanking(_info);
			Save();
		}
		
		/// <summary>
		/// Custom-score rankings are held only in the wrapped storage and are not persisted.
		/// </summary>
		public void AddCustomScoreRanking(RankingInfo _info) {
			m_internalStorage.AddCustomScoreRanking(_info);
		}
		
		public void AddCustomScoreRankings(RankingInfoContainer _container) {
			m_internalStorage.AddCustomScoreRankings(_container);
		}
		
		public void AddBestScoreRankings(RankingInfoContainer _container) {
			m_internalStorage.AddBestScoreRankings(_container);
			Save();
		}

		//- IRankingProvider, ICustomRankingProvider and IBestRankingProvider -------------
		
		public RankingInfo GetRanking(string _leaderboardID) {
			return m_internalStorage.GetRanking(_leaderboardID);
		}
		
		public RankingInfo GetRanking(string _leaderboardID, float _score) {
			return m_internalStorage.GetRanking(_leaderboardID, _score);
		}
		
		public RankingInfo GetClosestRanking(string _leaderboardID, float _score) {
			return m_internalStorage.GetClosestRanking(_leaderboardID, _score);
		}
		
		/// <summary>
		/// Returns all the best scores for the current user
		/// </summary>
		public RankingInfoContainer GetBestRankings()
		{
			return m_internalStorage.GetBestRankings ();
		}
		
		//- Private -------------------------------------------------------
		private void Save() {
			// The full best-ranking set is serialized each time and replaces the stored value
			// rather than appending to it.
			m_persistentStorage.Set(kBestRankings, SerializeRankings(m_internalStorage.GetBestRankings()));
		}
		
		private void Load() {
			// When the key is absent the result is null and nothing is added to the wrapped
			// storage.
			string serialized = m_persistentStorage.Get<string>(kBestRankings, null);
			if (serialized == null) {
				return;
			}
			RankingInfoContainer rankings = UnserializeRankings(serialized);
			
			AddBestScoreRankings(rankings);
		}
		
		public string SerializeRankings(RankingInfoContainer _rankings) {
			List<string> serializedInfos = new List<string>();
			foreach (RankingInfo info in _rankings.Rankings) {
				serializedInfos.Add(SerializeRankingInfo(info));
			}
			// For example, two rankings give "lb1,120.5,3,400|lb2,80,10,95".
			return string.Join("|", serializedInfos.ToArray());
		}
		
		private string SerializeRankingInfo(RankingInfo _info) {
			// InvariantCulture keeps the decimal separator a '.', so it never collides with the
			// ',' field separator in locales that write decimal commas.
			return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", _info.LeaderboardID, _info.Score, _info.Rank, _info.TotalScores);
		}
		
		private RankingInfoContainer UnserializeRankings(string _serialized) {
			if (_serialized == null) {
				return null;
			}
			
			RankingInfoContainer container = new RankingInfoContainer();
			// RemoveEmptyEntries makes an empty stored string produce an empty container instead
			// of a parse attempt.
			IEnumerable<string> splitInfos = _serialized.Split(new string[]{"|"}, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string serializedInfo in splitInfos) {
				container.Add(UnserializeRankingInfo(serializedInfo));
			}
			
			return container;
		}
		
		private RankingInfo UnserializeRankingInfo(string _serialized) {
			// Fields are read by position in the order ID, score, rank, total, so parsing relies
			// on leaderboard IDs containing neither ',' nor '|'.
			IList<string> parts = _serialized.Split(new string[]{","}, System.StringSplitOptions.RemoveEmptyEntries).ToList();
			string leaderboardID = parts[0];
			// InvariantCulture here matches the format written by SerializeRankingInfo, so values
			// round-trip regardless of the device locale.
			float score = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
			int rank = Convert.ToInt32(parts[2], CultureInfo.InvariantCulture);
			int totalScores = Convert.ToInt32(parts[3], CultureInfo.InvariantCulture);
			return new RankingInfo(leaderboardID, score, rank, totalScores);
		}
	}
}
