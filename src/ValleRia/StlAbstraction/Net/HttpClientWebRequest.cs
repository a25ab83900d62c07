/*
 * IWebRequest over one shared System.Net.Http.HttpClient. The response body is read in full
 * before the response is handed out. BeginGetResponse sends on a worker thread and passes the
 * finished request to the callback through MainThreadQueue, so the callback runs on the main
 * thread, where the framework's listeners live.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace ValleRia.StlAbstraction.Net
{
	public class HttpClientWebRequest : IWebRequest
	{
		/// <summary>
		/// 100000 ms, that is 100 s, the Timeout a request has until it is set; Send passes it to
		/// CancelAfter.
		/// </summary>
		private const int kDefaultTimeoutMs = 100000;

		/// <summary>
		/// One client serves every instance; CreateClient turns its own timeout off, so only each
		/// request's m_timeout, applied per send, limits a request.
		/// </summary>
		private static readonly HttpClient s_client = CreateClient();

		private Uri m_uri;
		private string m_method;
		private string m_contentType;
		private int m_timeout;
		/// <summary>
		/// Created in the constructor and only filled in by Send, so headers from SetHeader collect
		/// on it first; HttpClient will not send the same message twice, so each instance gets its
		/// response once.
		/// </summary>
		private HttpRequestMessage m_message;
		/// <summary>
		/// Stays null until GetRequestStream is called, and then Send attaches no content at all.
		/// </summary>
		private MemoryStream m_body;
		/// <summary>
		/// Lives as long as the request; Abort cancels it and Send links it into each send's token.
		/// </summary>
		private CancellationTokenSource m_abort;

		public HttpClientWebRequest(Uri _uri)
		{
			m_uri = _uri;
			m_method = "GET";
			m_timeout = kDefaultTimeoutMs;
			m_message = new HttpRequestMessage();
			m_abort = new CancellationTokenSource();
		}

		public Uri RequestUri
		{
			get { return m_uri; }
		}

		public string Method
		{
			get { return m_method; }
			set { m_method = value; }
		}

		public string ContentType
		{
			get { return m_contentType; }
			set { m_contentType = value; }
		}

		public int Timeout
		{
			get { return m_timeout; }
			set { m_timeout = value; }
		}

		public void SetHeader(string _name, string _value)
		{
			// The result is ignored, so a header the request headers refuse is dropped without
			// notice; the content type goes through ContentType instead.
			m_message.Headers.TryAddWithoutValidation(_name, _value);
		}

		public Stream GetRequestStream()
		{
			if (m_body == null)
			{
				m_body = new MemoryStream();
			}
			// Every call wraps the same buffer, so a second call appends to what was written
			// before instead of starting over.
			return new NonClosingStream(m_body);
		}

		public IWebResponse GetResponse()
		{
			return Send();
		}

		public IAsyncResult BeginGetResponse(AsyncCallback _callback, object _state)
		{
			// Runs on the calling thread; with no tick agent Post does not defer, and the callback
			// then runs on the worker thread.
			MainThreadQueue.Listen();
			// Send runs on a thread-pool thread; the task is the IAsyncResult, and _state becomes
			// its AsyncState.
			Task<IWebResponse> task = Task.Factory.StartNew(_s => Send(), _state, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
			if (_callback != null)
			{
				// The continuation runs whatever the outcome, so the callback also gets a faulted
				// task and finds the WebException through EndGetResponse.
				task.ContinueWith(_t => MainThreadQueue.Post(() => _callback(_t)), TaskScheduler.Default);
			}
			return task;
		}

		public IWebResponse EndGetResponse(IAsyncResult _result)
		{
			Task<IWebResponse> task = (Task<IWebResponse>)_result;
			try
			{
				// Blocks until the send ends; the catch unwraps the AggregateException so callers
				// see the same WebException GetResponse throws.
				return task.Result;
			}
			catch (AggregateException ex)
			{
				throw ex.InnerException;
			}
		}

		public void Abort()
		{
			m_abort.Cancel();
		}

		private IWebResponse Send()
		{
			m_message.Method = new HttpMethod(m_method);
			m_message.RequestUri = m_uri;
			if (m_body != null)
			{
				// The body is copied at this moment; bytes written after the send are not sent.
				m_message.Content = new ByteArrayContent(m_body.ToArray());
				if (m_contentType != null)
				{
					// Parse throws FormatException on a malformed ContentType, and that exception
					// leaves Send unchanged.
					m_message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(m_contentType);
				}
			}

			// Cancelled by either Abort or the timeout, and disposed after each send.
			using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(m_abort.Token))
			{
				// Counts from here over both sending and reading the body; e.g. Timeout 5000
				// cancels 5 s later, and -1 waits without limit.
				cts.CancelAfter(m_timeout);
				try
				{
					// Blocks this thread; ResponseContentRead buffers the body first, and any
					// status code, 404 included, returns normally.
					using (HttpResponseMessage response = s_client.Send(m_message, HttpCompletionOption.ResponseContentRead, cts.Token))
					{
						byte[] content = response.Content.ReadAsByteArrayAsync(cts.Token).GetAwaiter().GetResult();
						return new BufferedWebResponse(response.StatusCode, content);
					}
				}
				catch (OperationCanceledException ex)
				{
					// Abort marks m_abort, a timeout does not; with Timeout 5000 the message ends
					// "timed out after 5000 ms".
					string reason = m_abort.IsCancellationRequested ? "aborted" : "timed out after " + m_timeout + " ms";
					throw new WebException("Request to " + m_uri + " " + reason, ex);
				}
				catch (HttpRequestException ex)
				{
					throw new WebException("Request to " + m_uri + " failed: " + ex.Message, ex);
				}
			}
		}

		private static HttpClient CreateClient()
		{
			HttpClient client = new HttpClient();
			// Without this the client's own 100 s default would cut off requests whose Timeout is
			// set longer.
			client.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
			return client;
		}

		public override string ToString()
		{
			return string.Format("[HttpClientWebRequest: {0} {1}]", m_method, m_uri);
		}

		/// <summary>
		/// Lets callers dispose the body stream they wrote without losing the body.
		/// </summary>
		private class NonClosingStream : Stream
		{
			private Stream m_inner;

			public NonClosingStream(Stream _inner)
			{
				m_inner = _inner;
			}

			public override bool CanRead { get { return false; } }
			public override bool CanSeek { get { return false; } }
			public override bool CanWrite { get { return true; } }
			public override long Length { get { return m_inner.Length; } }
			public override long Position { get { return m_inner.Position; } set { throw new NotSupportedException(); } }
			/// <summary>
			/// Write-only and seekless; Length and Position only read through to the buffer.
			/// </summary>
			public override void Flush() { }
			public override int Read(byte[] _buffer, int _offset, int _count) { throw new NotSupportedException(); }
			public override long Seek(long _offset, SeekOrigin _origin) { throw new NotSupportedException(); }
			public override void SetLength(long _value) { throw new NotSupportedException(); }

			public override void Write(byte[] _buffer, int _offset, int _count)
			{
				m_inner.Write(_buffer, _offset, _count);
			}
		}
	}
}
