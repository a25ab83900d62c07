/*
 * Runs a web request on the calling thread. The response, or a null response with the error, is
 * dispatched as a WebRequestComplete before ExecuteRequest returns.
 */
using System;
using ValleRia.Events;
using ValleRia.Network.Connectivity.Events;
using ValleRia.StlAbstraction.Net;

namespace ValleRia.Network.Connectivity {
	public class SyncWebRequestExecutor : EventDispatcher, IWebRequestExecutor {
		public SyncWebRequestExecutor()
		{
		}

		#region IWebRequestExecutor

		public void ExecuteRequest(IWebRequest _request)
		{
			// Only WebException is turned into an event; any other exception from GetResponse
			// reaches the caller with no event dispatched.
			try
			{
				IWebResponse response = _request.GetResponse();
				BroadcastResponse(response);
			}
			catch(WebException exception)
			{
				BroadcastResponse(null, exception);
			}
		}

		#endregion

		private void BroadcastResponse(IWebResponse _response, Exception _exception = null)
		{
			DispatchEvent(new WebRequestComplete(_response, _exception));
		}
	}
}
