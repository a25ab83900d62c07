using ValleRia.StlAbstraction.Net;

namespace ValleRia.Network.Connectivity {
	/// <summary>
	/// Creates the request of each detection; a request is used once.
	/// </summary>
	public interface IWebRequestFactory {
		IWebRequest CreateRequest();
	}
}
