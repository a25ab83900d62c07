namespace ValleRia.Network.Connectivity {
	/// <summary>
	/// A connectivity detector that keeps the status of its last result for anyone to read.
	/// </summary>
	public interface IBroadcastingDetector : IConnectivityDetector {
		ConnectionStatus Status { get; }
	}
}
