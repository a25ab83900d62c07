/*
 * Detects with several detectors at once and reports Online as soon as one of them does, or
 * Offline once all of them have reported Offline. Results that come after a round was decided,
 * or outside a round, are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValleRia.Events;
using ValleRia.Network.Connectivity.Events;

namespace ValleRia.Network.Connectivity {
	public class CombinedORDetector : EventDispatcher, IConnectivityDetector, IEventReceiver {
		private IList<IConnectivityDetector> m_detectors;
		private ConnectionStatus m_status;
		private int m_pending;

		public CombinedORDetector(IEnumerable<IConnectivityDetector> _detectors)
		{
			m_detectors = _detectors.ToList();
			m_status = ConnectionStatus.Unknown;
			foreach(IConnectivityDetector detector in m_detectors)
			{
				detector.AddListener(this);
			}
		}

		public void DetectNow()
		{
			if(m_pending > 0)
			{
				return;
			}
			m_pending = m_detectors.Count;
			foreach(IConnectivityDetector detector in m_detectors)
			{
				detector.DetectNow();
			}
		}

		public void notify(Event _event)
		{
			ConnectivityResult result = _event as ConnectivityResult;
			if(result == null || m_pending == 0)
			{
				return;
			}

			if(result.ConnectionActive)
			{
				m_pending = 0;
				Report(true, result.Exception);
			}
			else if(--m_pending == 0)
			{
				Report(false, result.Exception);
			}
		}

		private void Report(bool _active, Exception _exception)
		{
			ConnectionStatus previous = m_status;
			m_status = _active ? ConnectionStatus.Online : ConnectionStatus.Offline;
			DispatchEvent(new ConnectivityResult(this, _active, m_status, previous, ConnectionResultType.Detected, _exception));
		}

		public override string ToString()
		{
			return string.Format("[CombinedORDetector: Status={0}, Detectors={1}]", m_status, m_detectors.Count);
		}
	}
}
