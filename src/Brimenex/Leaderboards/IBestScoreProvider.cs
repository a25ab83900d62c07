namespace Brimenex.Leaderboards
{
	/// <summary>
	/// Gives the user's best score on a leaderboard.
	/// </summary>
	public interface IBestScoreProvider
	{
		float GetBestScore(string _leaderboardID);
	}
}
