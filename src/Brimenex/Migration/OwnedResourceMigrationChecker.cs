/*
 * Activates while the user owns the named resource, checking ownership again on each read.
 */
using Brimenex.Core;
namespace Brimenex.Migration {

	public class OwnedResourceMigrationChecker: IMigrationActiveChecker {
		
		string m_resource;
		
		public OwnedResourceMigrationChecker(string _resource) {
			m_resource = _resource;
		}
		
		public bool ShouldActivateMigration {
			get {
				return Luminus.Instance.UserHasResource(m_resource);
			}
		}
	}
}
