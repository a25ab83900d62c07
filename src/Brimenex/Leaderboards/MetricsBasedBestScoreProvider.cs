/*
 * Reads a leaderboard's best score from game metrics, using the transformer to turn the
 * leaderboard ID into a metric name.
 */
using Brimenex.GameMetrics;
namespace Brimenex.Leaderboards {
	public class MetricsBasedBestScoreProvider : IBestScoreProvider {

		private IMetricsValueProvider m_metrics;
		private IBestScoreMetricNameTransformer m_transformer;
		
		public MetricsBasedBestScoreProvider(IMetricsValueProvider _metrics, IBestScoreMetricNameTransformer _transformer) {
			m_metrics = _metrics;
			m_transformer = _transformer;
		}

		public float GetBestScore(string _leaderboardID) {
			// The same metric read as an int, defaulting to 0, is the fallback when the float read
			// finds nothing.
			return m_metrics.GetMetric<float>(GetMetricID(_leaderboardID), m_metrics.GetMetric<int>(GetMetricID(_leaderboardID),0));
		}

		private string GetMetricID(string _leaderboardID) {
			return m_transformer.GetMetricName(_leaderboardID);		
		}
	}
}
