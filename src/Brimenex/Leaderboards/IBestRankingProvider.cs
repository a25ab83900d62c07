namespace Brimenex.Leaderboards
{
	/// <summary>
	/// The user's rankings with their best scores.
	/// </summary>
	public interface IBestRankingProvider
	{
		RankingInfo GetRanking(string _leaderboardID);
		RankingInfoContainer GetBestRankings();
	}
}
