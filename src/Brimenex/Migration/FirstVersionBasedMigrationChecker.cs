/*
 * Activates a migration based on the app version the user first had. That version is compared
 * against an optional lower and an optional upper bound, each inclusive, exclusive or unused.
 * Versions are parsed with System.Version, so comparison is numeric per component: "1.10" is above
 * "1.9". With no recorded first version, the checker always says no.
 */
using SW = ValleRia.Core.SW;

namespace Brimenex.Migration {
	public class FirstVersionBasedMigrationChecker : IMigrationActiveChecker {
		
		string m_minVersion, m_maxVersion;
		VersionLimitPolicy m_minValPolicy, m_maxValPolicy;
		
		public FirstVersionBasedMigrationChecker(string _minVersion, string _maxVersion, VersionLimitPolicy _minValPolicy, VersionLimitPolicy _maxValPolicy) {
			m_minVersion = _minVersion;
			m_maxVersion = _maxVersion;
			m_minValPolicy = _minValPolicy;
			m_maxValPolicy = _maxValPolicy;
		}

		/// <summary>
		/// Only the lower bound is set; the upper bound is null with policy None, so it is never
		/// parsed.
		/// </summary>
		public static FirstVersionBasedMigrationChecker WithMinimumVersion(string _minVersion, VersionLimitPolicy _minValPolicy) {
			return new FirstVersionBasedMigrationChecker(_minVersion, null, _minValPolicy, VersionLimitPolicy.None);
		}

		public static FirstVersionBasedMigrationChecker WithMaximumVersion(string _maxVersion, VersionLimitPolicy _maxValPolicy) {
			return new FirstVersionBasedMigrationChecker(null, _maxVersion, VersionLimitPolicy.None, _maxValPolicy);
		}

		public bool ShouldActivateMigration {
			get {
				string firstVersion = SW.AppHelper.FirstVersion;
				// A null or empty first version blocks the migration before any parsing.
				if (string.IsNullOrEmpty(firstVersion)) {
					return false;
				}
				return CheckMinOK(firstVersion) && CheckMaxOK(firstVersion);
			}
		}

		private bool CheckMinOK(string _version) {
			switch (m_minValPolicy) {
			case VersionLimitPolicy.None:
				return true;
			case VersionLimitPolicy.Inclusive:
				// System.Version throws on strings it cannot parse, such as "1" with a single
				// component, so m_minVersion must be a valid version whenever this policy is used.
				return (new System.Version(_version) >= new System.Version(m_minVersion));
			case VersionLimitPolicy.NotInclusive:
				return (new System.Version(_version) > new System.Version(m_minVersion));
			}
			// A policy value outside the three handled cases is treated as no limit.
			return true;
		}

		public override string ToString () {
			return string.Format ("[FirstVersionBasedMigrationChecker: FirstVersion={0} MinVersion={1}, MinPolicy={2} MaxVersion={3}, MaxPolicy={4}]", SW.AppHelper.FirstVersion, m_minVersion, m_minValPolicy, m_maxVersion, m_maxValPolicy);
		}

		private bool CheckMaxOK(string _version) {
			switch (m_maxValPolicy) {
			case VersionLimitPolicy.None:
				return true;
			case VersionLimitPolicy.Inclusive:
				// Example: first version "2.3" with a maximum of "2.3" passes Inclusive and fails
				// NotInclusive. Note that "2.3" compares below "2.3.0", because an unset component
				// counts as lower.
				return (new System.Version(_version) <= new System.Version(m_maxVersion));
			case VersionLimitPolicy.NotInclusive:
				return (new System.Version(_version) < new System.Version(m_maxVersion));
			}
			return true;
		}
	}
}
