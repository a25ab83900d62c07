using ValleRia.StlAbstraction.Net;

namespace ValleRia.Network.Connectivity {
	/// <summary>
	/// Spawns a new GET request to one URL for every detection, asking caches on the way not to
	/// answer for the server, and giving up after kTimeoutMs.
	/// </summary>
	public class SpawnedURLRequestFactory : IWebRequestFactory {
		public const int kTimeoutMs = 15000;

		private string m_url;

		public SpawnedURLRequestFactory(string _url)
		{
			m_url = _url;
		}

		public IWebRequest CreateRequest()
		{
			IWebRequest request = WebRequestFactoryMethod.Create(m_url);
			request.Timeout = kTimeoutMs;
			request.SetHeader("Cache-Control", "no-cache");
			return request;
		}

		public override string ToString()
		{
			return string.Format("[SpawnedURLRequestFactory: URL={0}]", m_url);
		}
	}
}
