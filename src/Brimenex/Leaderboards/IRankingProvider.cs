namespace Brimenex.Leaderboards
{
	/// <summary>
	/// The known ranking whose score is nearest to a given score.
	/// </summary>
	public interface IRankingProvider
	{
		RankingInfo GetClosestRanking(string _leaderboardID, float _score);
	}
}
