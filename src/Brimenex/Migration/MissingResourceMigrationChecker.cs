/*
 * Activates only while the user lacks the named resource. The check is made on each read, so it
 * turns false once the resource is owned.
 */
using Brimenex.Core;
namespace Brimenex.Migration {

	public class MissingResourceMigrationChecker: IMigrationActiveChecker {
		
		string m_resource;
		
		public MissingResourceMigrationChecker(string _resource) {
			m_resource = _resource;
		}
		
		public bool ShouldActivateMigration {
			get {
				return !Luminus.Instance.UserHasResource(m_resource);
			}
		}
	}
}
