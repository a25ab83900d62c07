/*
 * Gives every detection an answer within a fixed time: it starts the inner detection and a
 * timeout together; the inner result is passed on if it comes first, otherwise an Offline result
 * of type TimedOut goes out and the late inner result of that detection is dropped.
 */
using System;
using ValleRia.Events;
using ValleRia.Network.Connectivity.Events;
using ValleRia.Tick;

namespace ValleRia.Network.Connectivity {
	public class HardTimeoutDetector : EventDispatcher, IBroadcastingDetector, IEventReceiver {
		private IBroadcastingDetector m_detector;
		private TimeSpan m_timeout;

		private TickReceiver m_timer;
		private ConnectionStatus m_status;

		public HardTimeoutDetector(IBroadcastingDetector _detector, TimeSpan _timeout)
		{
			m_detector = _detector;
			m_timeout = _timeout;
			m_status = ConnectionStatus.Unknown;
			m_detector.AddListener(this);
		}

		public ConnectionStatus Status
		{
			get { return m_status; }
		}

		public void DetectNow()
		{
			if(m_timer != null)
			{
				return;
			}
			m_timer = TickHelper.SetTimeout(m_timeout, HandleTimeout);
			m_detector.DetectNow();
		}

		public void notify(Event _event)
		{
			ConnectivityResult result = _event as ConnectivityResult;
			if(result == null || m_timer == null)
			{
				return;
			}
			TickHelper.RemoveReceiver(m_timer);
			m_timer = null;
			m_status = result.Status;
			result.Detector = this;
			DispatchEvent(result);
		}

		private void HandleTimeout(float _dt)
		{
			m_timer = null;
			ConnectionStatus previous = m_status;
			m_status = ConnectionStatus.Offline;
			DispatchEvent(new ConnectivityResult(this, false, m_status, previous, ConnectionResultType.TimedOut,
				new TimeoutException("No connectivity result within " + m_timeout.TotalSeconds + " s")));
		}

		public override string ToString()
		{
			return string.Format("[HardTimeoutDetector: Timeout={0}s, {1}]", m_timeout.TotalSeconds, m_detector);
		}
	}
}
