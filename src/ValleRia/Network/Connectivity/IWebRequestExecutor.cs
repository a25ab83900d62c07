using ValleRia.Events;
using ValleRia.StlAbstraction.Net;

namespace ValleRia.Network.Connectivity {
	/// <summary>
	/// Runs web requests and dispatches each outcome as a WebRequestComplete.
	/// </summary>
	public interface IWebRequestExecutor : IEventDispatcher {
		void ExecuteRequest(IWebRequest _request);
	}
}
