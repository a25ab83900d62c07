/*
 * Activates by comparing a string metric with a fixed value under one of four criteria. A missing
 * metric reads as the empty string, and the metric is fetched again on every read.
 */
using Brimenex.Core;
using ValleRia.Logging;

namespace Brimenex.Migration
{
	public class StringMetricBasedMigrationChecker : IMigrationActiveChecker {
		
		private string m_metricID;
		private string m_value;
		private MatchCriteria m_criteria;

		public enum MatchCriteria {
			EqualTo,
			NotEqualTo,
			Contains,
			NotContains,
		}

		public StringMetricBasedMigrationChecker(string _metric, string _value, MatchCriteria _criteria) {
			m_metricID	= _metric;
			m_value		= _value;
			m_criteria	= _criteria;
		}
		
		public bool ShouldActivateMigration {
			get {

				// Because the default is empty, EqualTo with "" activates when the metric is
				// absent, and Contains with a non-empty value does not.
				string actualValue = Luminus.Instance.GameMetricsMgr.GetMetric<string>(this.m_metricID, string.Empty);

				switch (m_criteria) {
					case MatchCriteria.EqualTo:				return actualValue == m_value;
					case MatchCriteria.NotEqualTo:			return actualValue != m_value;
					// string.Contains is true for any metric when m_value is empty, and throws
					// ArgumentNullException when m_value is null.
					case MatchCriteria.Contains:			return actualValue.Contains(m_value);
					case MatchCriteria.NotContains:			return !actualValue.Contains(m_value);
					// Only reachable with a value cast to MatchCriteria outside its four named
					// members.
					default:								throw new System.ArgumentOutOfRangeException();
				}

			}
		}		
	}
}
