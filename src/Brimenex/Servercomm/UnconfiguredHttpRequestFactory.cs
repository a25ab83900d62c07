/*
 * The plain HTTP transport to the backend: one POST per command to the server URL followed by the
 * command name, with a JSON body, no further configuration. An answer with a JSON body is handed
 * back whatever its HTTP status, since the status that counts is the one inside it.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Brimenex.Servercomm
{
	public class UnconfiguredHttpRequestFactory : IHttpRequestFactory
	{
		public static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(10);

		private string m_serverUrl;
		private HttpClient m_client;

		public UnconfiguredHttpRequestFactory(string _serverUrl) : this(_serverUrl, DefaultTimeout)
		{
		}

		public UnconfiguredHttpRequestFactory(string _serverUrl, TimeSpan _timeout)
		{
			m_serverUrl = _serverUrl.EndsWith("/") ? _serverUrl : _serverUrl + "/";
			m_client = new HttpClient();
			m_client.Timeout = _timeout;
		}

		public string ServerUrl { get { return m_serverUrl; } }

		public string Post(string _command, string _body)
		{
			HttpResponseMessage response;
			string text;
			try
			{
				response = m_client.PostAsync(m_serverUrl + _command, new StringContent(_body, Encoding.UTF8, "application/json")).Result;
				text = response.Content.ReadAsStringAsync().Result;
			}
			catch(AggregateException e)
			{
				throw ToWebException(e.GetBaseException());
			}
			catch(Exception e)
			{
				throw ToWebException(e);
			}

			if(!response.IsSuccessStatusCode && !text.TrimStart().StartsWith("{"))
			{
				throw new WebException("HTTP " + (int)response.StatusCode + " from " + m_serverUrl + _command, WebExceptionStatus.ProtocolError);
			}
			return text;
		}

		private WebException ToWebException(Exception _e)
		{
			SocketException socketError = _e as SocketException;
			if(socketError == null && _e.InnerException != null)
			{
				socketError = _e.InnerException as SocketException;
			}
			WebExceptionStatus status = WebExceptionStatus.ConnectFailure;
			if(_e is TaskCanceledException || _e is TimeoutException)
			{
				status = WebExceptionStatus.Timeout;
			}
			else if(socketError != null && (socketError.SocketErrorCode == SocketError.HostNotFound || socketError.SocketErrorCode == SocketError.TryAgain || socketError.SocketErrorCode == SocketError.NoData))
			{
				status = WebExceptionStatus.NameResolutionFailure;
			}
			return new WebException(_e.Message, _e, status, null);
		}

		public override string ToString()
		{
			return string.Format("[UnconfiguredHttpRequestFactory: {0}]", m_serverUrl);
		}
	}
}
