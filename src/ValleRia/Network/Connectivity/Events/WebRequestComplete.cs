/*
 * Event a request executor dispatches once per request. The executors shown fill exactly one side:
 * a response with a null exception on success, or a null response with the caught exception on
 * failure.
 */
using System;
using ValleRia.Events;
using ValleRia.StlAbstraction.Net;

namespace ValleRia.Network.Connectivity.Events {
	/// <summary>
	/// Denotes that a web request executor has completed attempting to receive a response
	/// </summary>
	public class WebRequestComplete : Event {
		public const string EVENT_ID = "WebRequestComplete";

		private IWebResponse m_response ;

		private Exception m_exception;

		public WebRequestComplete(IWebResponse _response, Exception _exception = null) : base(EVENT_ID)
		{
			m_response = _response;
			m_exception = _exception;
		}

		public IWebResponse Response{ get{ return m_response; } }

		public Exception Exception{ get{ return m_exception; } }

		public override string ToString()
		{
			return string.Format("[WebRequestComplete: Response={0}, Exception={1}]", Response, Exception);
		}
	}
}
