namespace ValleRia.Network.Connectivity {
	/// <summary>
	/// The connection status a detector reports; Unknown until its first detection.
	/// </summary>
	public enum ConnectionStatus {
		Unknown,

		Online,

		Offline
	}
}
