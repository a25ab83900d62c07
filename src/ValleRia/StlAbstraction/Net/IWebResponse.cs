using System;
using System.IO;
using System.Net;

namespace ValleRia.StlAbstraction.Net
{
	/// <summary>
	/// The answer to an IWebRequest, its body already received.
	/// </summary>
	public interface IWebResponse : IDisposable
	{
		HttpStatusCode StatusCode { get; }

		Stream GetResponseStream();
	}
}
