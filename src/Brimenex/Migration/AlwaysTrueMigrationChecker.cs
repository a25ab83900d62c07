/*
 * A checker whose answer is always true, so a migration paired with it is never filtered out.
 */
namespace Brimenex.Migration {

	public class AlwaysTrueMigrationChecker : IMigrationActiveChecker {
		
		public AlwaysTrueMigrationChecker() {
		}
		
		public bool ShouldActivateMigration {
			get { return true; }
		}		
	}
}
