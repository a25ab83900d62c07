/*
 * Activates only on one target platform, comparing it with the current platform on every read.
 */
using SW = ValleRia.Core.SW;
using ValleRia.Application;

namespace Brimenex.Migration {

	public class PlatformMigrationChecker : IMigrationActiveChecker {
		
		PlatformConsts.Platform m_platform;

		public PlatformMigrationChecker(PlatformConsts.Platform _platform) {
			m_platform = _platform;
		}
		
		public bool ShouldActivateMigration {
			get {
				return SW.CurrentPlatform == m_platform;
			}
		}

		/// <summary>
		/// Both the actual and the target platform appear here, which makes a refusal readable in
		/// log lines such as the AND checker's.
		/// </summary>
		public override string ToString() {
			return string.Format("[PlatformMigrationChecker: ActualPlatform={0}, TargetPlatform={1}]", SW.CurrentPlatform, m_platform);
		}
	}
}
