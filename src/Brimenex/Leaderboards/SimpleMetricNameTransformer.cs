using System;

namespace Brimenex.Leaderboards
{
	///
	/// Leaderboard name-to-best score metric name transformer that uses a lambda to do the transformation.
	/// 
	public class SimpleMetricNameTransformer : IBestScoreMetricNameTransformer
	{
		private Func<string,string> m_transformer;
		
		public SimpleMetricNameTransformer( Func<string,string> _transformer )
		{
			m_transformer = _transformer;
		}
		
		public string GetMetricName( string _leaderboardID )
		{
			return m_transformer.Invoke( _leaderboardID );
		}
	}
}
