namespace ValleRia.Actions {
	/// <summary>
	/// Tracks no panels: the latest panel is always none.
	/// </summary>
	public class NOOPModalPanelProvider : IActiveModalPanelProvider {
		public string LatestPanelName { get { return null; } }
	}
}
