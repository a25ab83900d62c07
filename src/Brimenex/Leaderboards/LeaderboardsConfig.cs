namespace Brimenex.Leaderboards
{
	///
	/// Leaderboard configuration class. 
	/// Holds the best score provider and the ranking request optimizer used
	/// when making requests to the Leaderboard API.
	/// 
	public class LeaderboardsConfig
	{	
		IBestScoreProvider			m_bestScoreProvider;
		IRankingRequestOptimizer	m_optimizer;
		
		public LeaderboardsConfig( IBestScoreProvider _bestScoreProvider, IRankingRequestOptimizer _optimizer )
		{
			m_bestScoreProvider = _bestScoreProvider;
			m_optimizer			 = _optimizer;
		}
		
		///
		/// Gets a reference to the IBestScoreProvider instance that determines how to get
		/// the best scores.
		/// 
		public IBestScoreProvider BestScoreProvider
		{
			get { return m_bestScoreProvider;  }
		}
		
		/// Gets a reference to the IRankingRequestOptimizer instance that determined the
		/// optimizations that happen to URLs before ranking requests are made.
		/// 
		public IRankingRequestOptimizer RequestOptimizer
		{
			get { return m_optimizer; }
		}
	}
}
