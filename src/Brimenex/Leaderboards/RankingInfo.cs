/*
 * Holds one ranking on a leaderboard: the leaderboard ID, the score, the rank and the total number
 * of scores. The values are set only in the constructor and exposed through read-only properties,
 * so an instance does not change after creation. GetSerializationData exposes the same four values
 * under short keys.
 */
using System.Collections.Generic;
using ValleRia.Serialization;

namespace Brimenex.Leaderboards {
	using ValleRia.Collections;

	public class RankingInfo : ISerializable {
		
		//- members --------------------------------------------------------

		private string m_leaderboardID;
		private float m_score;
		private int m_rank;
		private int m_totalScores;
		
		/// <summary>
		/// No validation is done; a null ID, or a rank above the total, is stored as given.
		/// </summary>
		public RankingInfo(string _leaderboardID, float _score, int _rank, int _totalScores) {
			m_leaderboardID = _leaderboardID;
			m_score = _score;
			m_rank = _rank;
			m_totalScores = _totalScores;
		}
		
		//- Interface -------------------------------------------------------
		public string LeaderboardID {
			get { return m_leaderboardID; }
		}
		
		public float Score {
			get { return m_score; }
		}

		public int Rank {
			get { return m_rank;	}
		}

		public int TotalScores {
			get { return m_totalScores;	}
		}

		public override string ToString () {
			return string.Format ("[RankingInfo: LeaderboardID={0}, Score={1}, Rank={2}, TotalScores={3}]", LeaderboardID, Score, Rank, TotalScores);
		}

		//- ISerializable impl --------------------------------------

		public SerializationData GetSerializationData() {
			// These key names are what consumers of the serialized form see, so renaming one
			// changes that form.
			Dictionary<string, object> targetValues = new Dictionary<string, object> {
				{"leaderboard",    LeaderboardID},
				{"score",    Score},
				{"rank",   Rank},
				{"total",     TotalScores}
			};
			return new SerializationData(targetValues);
		}
	}
}
