namespace Brimenex.Servercomm
{
	/// <summary>
	/// Sends the requests of the online command factory to the backend.
	/// </summary>
	public interface IHttpRequestFactory
	{
		/// <summary>
		/// POSTs the JSON body for the command and returns the text of the answer. Throws a
		/// System.Net.WebException when no usable answer came (its Status tells
		/// NameResolutionFailure, Timeout, ConnectFailure or ProtocolError).
		/// </summary>
		string Post(string _command, string _body);
	}
}
