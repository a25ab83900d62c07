namespace ValleRia.Actions {
	/// <summary>
	/// Tells which modal panel was opened last (null: none), so a sequence can notice a change.
	/// </summary>
	public interface IActiveModalPanelProvider {
		string LatestPanelName { get; }
	}
}
