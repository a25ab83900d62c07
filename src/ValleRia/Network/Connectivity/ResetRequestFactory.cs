using ValleRia.StlAbstraction.Net;

namespace ValleRia.Network.Connectivity {
	/// <summary>
	/// Hands out the requests of another factory and aborts the one handed out before, so that an
	/// old request never outlives the detection that replaced it.
	/// </summary>
	public class ResetRequestFactory : IWebRequestFactory {
		private IWebRequestFactory m_factory;
		private IWebRequest m_lastRequest;

		public ResetRequestFactory(IWebRequestFactory _factory)
		{
			m_factory = _factory;
		}

		public IWebRequest CreateRequest()
		{
			if(m_lastRequest != null)
			{
				m_lastRequest.Abort();
			}
			m_lastRequest = m_factory.CreateRequest();
			return m_lastRequest;
		}

		public override string ToString()
		{
			return string.Format("[ResetRequestFactory: {0}]", m_factory);
		}
	}
}
