namespace Brimenex.Leaderboards
{
	/// <summary>
	/// Maps a leaderboard ID to the name of the metric that holds its best score.
	/// </summary>
	public interface IBestScoreMetricNameTransformer
	{
		string GetMetricName(string _leaderboardID);
	}
}
