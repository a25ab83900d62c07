/*
 * Activates when a game metric, read as T, equals the fixed value. A missing metric reads as
 * default(T), so for an int and a value of 0, an absent metric activates.
 */
using Brimenex.Core;
using ValleRia.Logging;
namespace Brimenex.Migration
{
	public class MetricsBasedMigrationChecker<T> : IMigrationActiveChecker {

		private string m_metricID;
		private T m_value;
		
		public MetricsBasedMigrationChecker(string _metric, T _value) {
			m_metricID = _metric;
			m_value = _value;
		}
		
		public bool ShouldActivateMigration {
			get {
				return object.Equals(Luminus.Instance.GameMetricsMgr.GetMetric<T>(m_metricID, default(T)), this.m_value);
			}
		}		
	}
}
