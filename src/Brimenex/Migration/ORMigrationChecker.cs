/*
 * Activates if any combined checker does, stopping at the first one that passes.
 */
namespace Brimenex.Migration {
	public class ORMigrationChecker : AbstractCompositeMigrationChecker {
		
		public ORMigrationChecker(params IMigrationActiveChecker[] _checkers) : base (_checkers) {		
		}
				
		public override bool ShouldActivateMigration {
			get {
				foreach (IMigrationActiveChecker checker in AllCheckers) {
					if (checker.ShouldActivateMigration) {
						return true;
					}
				}
				// With no checkers the result is false.
				return false;
			}
		}
	}
}
