namespace Brimenex.Migration {

	/// <summary>
	/// How a version bound is checked: not at all, including the bound, or excluding it.
	/// </summary>
	public enum VersionLimitPolicy {
		None,
		Inclusive,
		NotInclusive
	}
}
