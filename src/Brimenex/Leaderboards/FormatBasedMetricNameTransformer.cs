namespace Brimenex.Leaderboards
{
	///
	/// Transforms leaderboard names to best score metric names by
	/// transforming the leaderboard ID through a string format.
	/// 
	/// For example, it is possible to create fixed metric name
	/// using a leaderboardID via:
	///  
	///     new FormatBasedMetricNameTransformer( "my_metric_{0}" )
	///     
	///  
	/// This would produce metric names that always start with 
	/// "my_metric_" as produced by string.Format()
	///     
	/// 
	public class FormatBasedMetricNameTransformer : IBestScoreMetricNameTransformer
	{
		private string m_format;
		
		public FormatBasedMetricNameTransformer( string _format )
		{
			m_format = _format;
		}
		
		public string GetMetricName( string _leaderboardID )
		{
			return string.Format( m_format, _leaderboardID );
		}
	}
}
