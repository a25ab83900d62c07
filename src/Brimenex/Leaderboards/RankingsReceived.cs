using ValleRia.Events;

namespace Brimenex.Leaderboards
{
	/// <summary>
	/// Rankings came back for a request of the given type (or were found close enough locally).
	/// </summary>
	public class RankingsReceived : Event
	{
		public const string Type = "RankingsReceived";

		RankingInfoContainer m_rankings;
		LeaderboardRankingParams.RequestType m_requestType;

		public RankingsReceived(RankingInfoContainer _rankings, LeaderboardRankingParams.RequestType _requestType) : base(Type)
		{
			m_rankings = _rankings;
			m_requestType = _requestType;
		}

		public RankingInfoContainer Rankings
		{
			get { return m_rankings; }
		}

		public LeaderboardRankingParams.RequestType RequestType
		{
			get { return m_requestType; }
		}

		public override string ToString()
		{
			return string.Format("[RankingsReceived: RequestType={0}, Rankings={1}]", m_requestType, m_rankings);
		}
	}
}
