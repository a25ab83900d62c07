using System;
using System.IO;

namespace ValleRia.StlAbstraction.Net
{
	/// <summary>
	/// One HTTP request, in the manner of System.Net.WebRequest: set it up, optionally write a
	/// body to GetRequestStream, then get the response once, synchronously or asynchronously.
	/// The asynchronous callback runs on the main thread when a tick agent is installed.
	/// Network failures and timeouts throw WebException; any HTTP status gives a response.
	/// </summary>
	public interface IWebRequest
	{
		Uri RequestUri { get; }

		/// <summary>
		/// HTTP method, GET unless set.
		/// </summary>
		string Method { get; set; }

		string ContentType { get; set; }

		/// <summary>
		/// Timeout in milliseconds.
		/// </summary>
		int Timeout { get; set; }

		void SetHeader(string _name, string _value);

		/// <summary>
		/// The body; what is written here is sent when the response is requested.
		/// </summary>
		Stream GetRequestStream();

		IWebResponse GetResponse();

		IAsyncResult BeginGetResponse(AsyncCallback _callback, object _state);

		IWebResponse EndGetResponse(IAsyncResult _result);

		/// <summary>
		/// Cancels a request in progress; it then ends with a WebException.
		/// </summary>
		void Abort();
	}
}
