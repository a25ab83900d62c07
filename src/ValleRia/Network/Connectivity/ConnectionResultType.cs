namespace ValleRia.Network.Connectivity {
	/// <summary>
	/// What a ConnectivityResult reports: the outcome of a detection, a detection that took
	/// longer than its hard timeout, or a change of the stable status (a status that held for a
	/// whole update interval).
	/// </summary>
	public enum ConnectionResultType {
		Detected,

		TimedOut,

		StableStatusChanged
	}
}
