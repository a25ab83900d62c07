using ValleRia.Events;

namespace ValleRia.Network.Connectivity {
	/// <summary>
	/// Finds out whether a connection works. DetectNow starts a detection, whose outcome is
	/// dispatched as a ConnectivityResult; a detection already running is not started twice.
	/// </summary>
	public interface IConnectivityDetector : IEventDispatcher {
		void DetectNow();
	}
}
