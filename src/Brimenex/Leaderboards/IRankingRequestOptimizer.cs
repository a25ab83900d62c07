namespace Brimenex.Leaderboards
{
	/// <summary>
	/// Decides when a stored ranking is close enough to a new score to spare a request.
	/// </summary>
	public interface IRankingRequestOptimizer
	{
		bool ShouldRefreshRankings(string _leaderboard, float _newScore, float _closestStoredScore);
		bool ScoresAreClose(float _newScore, float _closestScore);
	}
}
