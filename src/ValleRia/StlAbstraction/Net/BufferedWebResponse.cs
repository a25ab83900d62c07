using System.IO;
using System.Net;

namespace ValleRia.StlAbstraction.Net
{
	/// <summary>
	/// A web response whose body is held in memory; each GetResponseStream reads it from the start.
	/// </summary>
	public class BufferedWebResponse : IWebResponse
	{
		private HttpStatusCode m_status;
		private byte[] m_content;

		public BufferedWebResponse(HttpStatusCode _status, byte[] _content)
		{
			m_status = _status;
			m_content = _content;
		}

		public HttpStatusCode StatusCode
		{
			get { return m_status; }
		}

		public Stream GetResponseStream()
		{
			return new MemoryStream(m_content, false);
		}

		public void Dispose()
		{
		}

		public override string ToString()
		{
			return string.Format("[BufferedWebResponse: StatusCode={0}, Length={1}]", m_status, m_content.Length);
		}
	}
}
