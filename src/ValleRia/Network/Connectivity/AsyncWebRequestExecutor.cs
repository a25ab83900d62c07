/*
 * Runs a web request without blocking and reports its outcome as a single WebRequestComplete
 * event. ExecuteRequest starts the request and hands a RequestState to the callback.
 * FinishWebRequest ends the request and dispatches the response. A failure on either side is
 * dispatched as a null response with the exception.
 */
using System;
using ValleRia.Events;
using ValleRia.Network.Connectivity.Events;
using ValleRia.StlAbstraction.Net;

namespace ValleRia.Network.Connectivity {
	public class AsyncWebRequestExecutor : EventDispatcher, IWebRequestExecutor {
		public AsyncWebRequestExecutor()
		{
		}

		#region IWebRequestExecutor

		public void ExecuteRequest(IWebRequest _request)
		{
			RequestState state = new RequestState();
			state.Request = _request;
			try
			{
				_request.BeginGetResponse(FinishWebRequest, state);
			}
			catch(Exception exception)
			{
				BroadcastResponse(null, exception);
			}
		}

		#endregion

		private void FinishWebRequest(IAsyncResult _result)
		{
			RequestState state = (RequestState) _result.AsyncState;
			IWebRequest request = state.Request;
			IWebResponse response;
			try
			{
				// The response is disposed as soon as DispatchEvent returns, so listeners must
				// read it during the dispatch.
				response = request.EndGetResponse(_result);
			}
			catch(Exception exception)
			{
				BroadcastResponse(null, exception);
				return;
			}
			using(response)
			{
				BroadcastResponse(response, null);
			}
		}
		
		private void BroadcastResponse(IWebResponse _response, Exception _exception = null)
		{
			DispatchEvent(new WebRequestComplete(_response, _exception));
		}
	}

	/// <summary>
	/// Carries the request through IAsyncResult.AsyncState so the callback can end the same request
	/// it began.
	/// </summary>
	public class RequestState {
		public IWebRequest Request;

		public RequestState()
		{
			Request = null;
		}
	}
}
