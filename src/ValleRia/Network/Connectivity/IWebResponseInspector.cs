using ValleRia.Events;
using ValleRia.StlAbstraction.Net;

namespace ValleRia.Network.Connectivity {
	/// <summary>
	/// Judges whether a web response proves a working connection and dispatches the verdict as a
	/// WebResponseInspectionComplete before ValidateResponse returns.
	/// </summary>
	public interface IWebResponseInspector : IEventDispatcher {
		void ValidateResponse(IWebResponse _response);
	}
}
