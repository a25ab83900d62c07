/*
 * Decides whether a new score is close enough to a stored one to skip a ranking request. Closeness
 * is decided by two absolute-difference thresholds, with a ratio test for differences that fall
 * between them.
 */
using System;
namespace Brimenex.Leaderboards {
	public class ThresholdBasedRankingRequestOptimizer : IRankingRequestOptimizer
	{

		private float m_maxSubtractionLowThreshold;
		private float m_minSubtractionHighThreshold;
		private float m_maxDivisionThreshold;

		//- interface --------------------------------------------
		
		public ThresholdBasedRankingRequestOptimizer(float _maxSubtractionLowThreshold, float _minSubtractionHighThreshold, float _maxDivisionThreshold)
		{
			m_maxSubtractionLowThreshold = _maxSubtractionLowThreshold;
			m_minSubtractionHighThreshold = _minSubtractionHighThreshold;
			m_maxDivisionThreshold = _maxDivisionThreshold;
		}
		
		public bool ShouldRefreshRankings(string _leaderboard, float _newScore, float _closestStoredScore) {
			// The leaderboard ID plays no part; a refresh is requested exactly when the scores are
			// not close.
			return !ScoresAreClose (_newScore, _closestStoredScore);
		}

		public bool ScoresAreClose(float _newScore, float _closestScore) {
			float difference = Math.Abs (_newScore - _closestScore);
			
			// Example with thresholds 5, 100 and 1.1: scores 103 and 100 differ by 3, which is
			// under 5, so they are close.
			if (difference < m_maxSubtractionLowThreshold) {
				return true;
			}
			// With the same thresholds, 400 and 200 differ by 200, which is over 100, so they are
			// never close.
			if (difference > m_minSubtractionHighThreshold) {
				return false;
			}
			
			//  From now on,  m_maxSubtractionLowThreshold <= difference <= m_minSubtractionHighThreshold
			
			if (_newScore == 0 || _closestScore == 0) {
				return false;
			}
			
			// Example with thresholds 5, 100 and 1.1: 105 against 99 differ by 6, the ratio is
			// about 1.06, which is under 1.1, so they are close. 50 against 44 give about 1.14, so
			// they are not close.
			if (_newScore > _closestScore && _newScore / _closestScore < m_maxDivisionThreshold) {
				return true;
			}
			
			if (_closestScore > _newScore && _closestScore / _newScore < m_maxDivisionThreshold) {
				return true;
			}
			
			return false;
		}
	}
}
