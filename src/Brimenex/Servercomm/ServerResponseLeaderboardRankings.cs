/*
 * Carries a ranking container in a server response. The container is kept as passed and is
 * serialized under the "data" key, added to the dictionary that the base response produces.
 */
using System.Collections.Generic;

using ValleRia.Serialization;

using Brimenex.Leaderboards;


namespace Brimenex.Servercomm
{
	public class ServerResponseLeaderboardRankings : ServerResponseBasic
	{

		RankingInfoContainer m_rankings;


		public ServerResponseLeaderboardRankings(ServerResponseStatus _status, RankingInfoContainer _container) : base(_status)
		{
			m_rankings = _container;
		}
	        
		public RankingInfoContainer Rankings
		{
			get { return m_rankings; }
		}

		public override SerializationData GetSerializationData()
		{
			Dictionary<string, object> data = base.GetSerializationData().Data as Dictionary<string, object>;
			data.Add("data", m_rankings);
			return new SerializationData(data);
		}
	}
}
