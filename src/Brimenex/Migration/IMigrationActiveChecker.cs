namespace Brimenex.Migration {

	/// <summary>
	/// Decides whether a migration applies to the current user and app.
	/// </summary>
	public interface IMigrationActiveChecker {
		bool ShouldActivateMigration { get; }
	}
}
