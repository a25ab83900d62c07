/*
 * Wraps a list of RankingInfo so that several rankings travel as one value through events,
 * storage, logging and serialization.
 */
using System.Collections.Generic;
using ValleRia.Collections;
using ValleRia.Serialization;

namespace Brimenex.Leaderboards {
	public class RankingInfoContainer : ISerializable {
		
		IList<RankingInfo> m_rankings;

		public RankingInfoContainer(IList<RankingInfo> _rankings) {
			// The list is kept by reference, so the caller's later changes show through Rankings,
			// and Add changes the caller's list.
			m_rankings = _rankings;
		}
		
		/// <summary>
		/// Single-ranking shorthand; a null argument gives a one-element list holding null.
		/// </summary>
		public RankingInfoContainer(RankingInfo _rankings) : this(new List<RankingInfo>() {_rankings}) {
		}
		
		public RankingInfoContainer() : this(new List<RankingInfo>()) {
		}

		public void Add(RankingInfo _info) {
			m_rankings.Add (_info);
		}

		public IList<RankingInfo> Rankings {
			get { return m_rankings; }
		}
		
		public override string ToString () {
			return string.Format ("[RankingInfoContainer: Rankings={0}]", Rankings.Dump ());
		}

		//- ISerializable impl --------------------------------------
		public SerializationData GetSerializationData() {
			return new SerializationData(Rankings);
		}
	}
}
