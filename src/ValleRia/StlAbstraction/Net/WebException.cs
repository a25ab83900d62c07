using System;

namespace ValleRia.StlAbstraction.Net
{
	/// <summary>
	/// Thrown by an IWebRequest that got no response: the host was unreachable, the request timed
	/// out or was aborted.
	/// </summary>
	public class WebException : Exception
	{
		public WebException(string _message) : base(_message)
		{
		}

		public WebException(string _message, Exception _inner) : base(_message, _inner)
		{
		}
	}
}
