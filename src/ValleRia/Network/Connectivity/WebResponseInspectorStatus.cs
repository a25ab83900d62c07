/*
 * Passes a web response only when its status code equals the one given at construction, and
 * dispatches that verdict as a WebResponseInspectionComplete. A null response gives false.
 */
using System.Net;
using ValleRia.Events;
using ValleRia.Network.Connectivity.Events;
using ValleRia.StlAbstraction.Net;

namespace ValleRia.Network.Connectivity {
	public class WebResponseInspectorStatus : EventDispatcher, IWebResponseInspector {
		private HttpStatusCode m_status;

		public WebResponseInspectorStatus(HttpStatusCode _status)
		{
			m_status = _status;
		}

		#region IWebResponseInspector

		public void ValidateResponse(IWebResponse _response)
		{
			if(_response != null)
			{
				// Exact match only: when NoContent (204) is expected, a 200 OK response fails.
				BroadcastResponse(_response.StatusCode == m_status);
			}
			else
			{
				BroadcastResponse(false);
			}
		}

		#endregion

		private void BroadcastResponse(bool _valid)
		{
			DispatchEvent(new WebResponseInspectionComplete(_valid));
		}
	}
}
