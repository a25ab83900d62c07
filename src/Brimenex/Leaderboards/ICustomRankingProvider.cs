namespace Brimenex.Leaderboards
{
	/// <summary>
	/// The rankings of given scores of the user.
	/// </summary>
	public interface ICustomRankingProvider
	{
		RankingInfo GetRanking(string _leaderboardID, float _score);
	}
}
