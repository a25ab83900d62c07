/*
 * Returns the single migration given at construction on every read of Migration.
 */
namespace Brimenex.Migration {

	/// <summary>
	/// Supplies one ready-made migration.
	/// </summary>
	public class SimpleMigrationFactory : IMigrationFactory {

		IMigration m_migration;

		public SimpleMigrationFactory(IMigration _migration) {
			m_migration = _migration;
		}

		public IMigration Migration {
			get { return m_migration; }
		}
	}
}
