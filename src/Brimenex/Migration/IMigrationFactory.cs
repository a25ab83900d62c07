namespace Brimenex.Migration {

	/// <summary>
	/// Supplies the migration a provider runs when its checker lets it.
	/// </summary>
	public interface IMigrationFactory {
		IMigration Migration { get; }
	}
}
