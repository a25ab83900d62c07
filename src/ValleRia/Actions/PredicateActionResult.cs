namespace ValleRia.Actions {
	/// <summary>
	/// What a check run as a step reports back.
	/// </summary>
	public enum PredicateActionResult {
		Finished
	}
}
