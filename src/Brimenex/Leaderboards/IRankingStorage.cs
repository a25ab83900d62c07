namespace Brimenex.Leaderboards
{
	/// <summary>
	/// Keeps the rankings that came back from the server.
	/// </summary>
	public interface IRankingStorage : IRankingProvider, IBestRankingProvider, ICustomRankingProvider
	{
		void AddBestScoreRanking(RankingInfo _info);
		void AddCustomScoreRanking(RankingInfo _info);
		void AddCustomScoreRankings(RankingInfoContainer _container);
		void AddBestScoreRankings(RankingInfoContainer _container);
	}
}
