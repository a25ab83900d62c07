/*
 * Combines checkers so that a migration activates only when every checker agrees, stopping at and
 * logging the first one that refuses.
 */
using ValleRia.Logging;
namespace Brimenex.Migration {
	public class ANDMigrationChecker : AbstractCompositeMigrationChecker {
		
		public ANDMigrationChecker(params IMigrationActiveChecker[] _checkers) : base(_checkers) {		
		}

		public override bool ShouldActivateMigration {
			get {
				foreach (IMigrationActiveChecker checker in AllCheckers) {
					if (!checker.ShouldActivateMigration) {
						Logger.Info("Migration blocked by checker:" + checker);
						return false;
					}
				}
				// With no checkers the loop does nothing and the result is true.
				Logger.Info("All checkers passed");
				return true;
			}
		}
	}
}
