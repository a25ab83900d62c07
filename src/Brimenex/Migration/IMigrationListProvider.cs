using System.Collections.Generic;

namespace Brimenex.Migration {

	/// <summary>
	/// Gives the migrations that apply now for a login policy, in the order to run them.
	/// </summary>
	public interface IMigrationListProvider {
		IList<IMigration> GetActiveMigrationsByPolicy(MigrationLoginPolicy _policy);
	}
}
