/*
 * Follows the backend reachability: available while the backend detector's last result reported a
 * connection, unavailable from a request that got no answer (NO_CONNECTION, NOT_RESOLVED) or a
 * GO_OFFLINE answer until the detector reports a connection again.
 */
using ValleRia.Events;
using ValleRia.Network.Connectivity.Events;
using Brimenex.Events;
using Brimenex.Servercomm;

namespace Brimenex.ConnectionMode
{
	public class DetectorConnectionAvailability : IConnectionAvailability
	{
		private bool m_available;

		public DetectorConnectionAvailability()
		{
			m_available = true;
		}

		public bool ShouldSwitchToOnline(Event _ev)
		{
			if(_ev.type == ConnectivityResult.EVENT_ID)
			{
				m_available = (_ev as ConnectivityResult).ConnectionActive;
			}
			else if(_ev.type == ServerError.EVENT_ID)
			{
				ServerResponseStatus status = (_ev as ServerError).ServerResponse.Status;
				if(status == ServerResponseStatus.NO_CONNECTION || status == ServerResponseStatus.NOT_RESOLVED || status == ServerResponseStatus.GO_OFFLINE)
				{
					m_available = false;
				}
			}
			return m_available;
		}

		public void OnSwitchToOnline()
		{
		}

		public void OnSwitchToOffline()
		{
		}
	}
}
