/*
 * Outermost layer of a standard detector. It passes on every result of the inner detector and
 * keeps its status; on each SchedulerUpdate of its update scheduler it checks whether the status
 * has held since the previous update, and when such a stable status differs from the last stable
 * one it broadcasts a StableStatusChanged result.
 */
using System;
using ValleRia.Events;
using ValleRia.Network.Connectivity.Events;

namespace ValleRia.Network.Connectivity {
	public class BroadcastingDetector : EventDispatcher, IBroadcastingDetector, IEventReceiver {
		private IConnectivityDetector m_detector;
		private IScheduler m_updateScheduler;

		private ConnectionStatus m_status;
		private ConnectionStatus m_statusAtLastUpdate;
		private ConnectionStatus m_stableStatus;
		private Exception m_lastException;

		/// <param name="_schedulerPriority">Priority of this detector among the scheduler's listeners.</param>
		public BroadcastingDetector(IConnectivityDetector _detector, IScheduler _updateScheduler, int _schedulerPriority)
		{
			m_detector = _detector;
			m_updateScheduler = _updateScheduler;
			m_status = ConnectionStatus.Unknown;
			m_statusAtLastUpdate = ConnectionStatus.Unknown;
			m_stableStatus = ConnectionStatus.Unknown;
			m_detector.AddListener(this);
			m_updateScheduler.AddListener(this, _schedulerPriority);
		}

		public ConnectionStatus Status
		{
			get { return m_status; }
		}

		public void DetectNow()
		{
			m_detector.DetectNow();
		}

		public void notify(Event _event)
		{
			if(_event is SchedulerUpdate)
			{
				CheckStableStatus();
				return;
			}

			ConnectivityResult result = _event as ConnectivityResult;
			if(result != null)
			{
				m_status = result.Status;
				m_lastException = result.Exception;
				result.Detector = this;
				DispatchEvent(result);
			}
		}

		private void CheckStableStatus()
		{
			bool held = m_status == m_statusAtLastUpdate;
			m_statusAtLastUpdate = m_status;
			if(held && m_status != ConnectionStatus.Unknown && m_status != m_stableStatus)
			{
				ConnectionStatus previous = m_stableStatus;
				m_stableStatus = m_status;
				DispatchEvent(new ConnectivityResult(this, m_status == ConnectionStatus.Online, m_status, previous, ConnectionResultType.StableStatusChanged, m_lastException));
			}
		}

		public override string ToString()
		{
			return string.Format("[BroadcastingDetector: Status={0}, StableStatus={1}, {2}]", m_status, m_stableStatus, m_detector);
		}
	}
}
