/*
 * Repeats detection on a schedule: every SchedulerUpdate of its scheduler starts a detection of
 * the inner detector, whose results it passes on as its own.
 */
using ValleRia.Events;
using ValleRia.Network.Connectivity.Events;

namespace ValleRia.Network.Connectivity {
	public class ScheduledDetector : EventDispatcher, IBroadcastingDetector, IEventReceiver {
		private IBroadcastingDetector m_detector;
		private IScheduler m_scheduler;

		/// <param name="_schedulerPriority">Priority of this detector among the scheduler's listeners.</param>
		public ScheduledDetector(IBroadcastingDetector _detector, IScheduler _scheduler, int _schedulerPriority)
		{
			m_detector = _detector;
			m_scheduler = _scheduler;
			m_detector.AddListener(this);
			m_scheduler.AddListener(this, _schedulerPriority);
		}

		public ConnectionStatus Status
		{
			get { return m_detector.Status; }
		}

		public void DetectNow()
		{
			m_detector.DetectNow();
		}

		public void notify(Event _event)
		{
			if(_event is SchedulerUpdate)
			{
				m_detector.DetectNow();
				return;
			}

			ConnectivityResult result = _event as ConnectivityResult;
			if(result != null)
			{
				result.Detector = this;
				DispatchEvent(result);
			}
		}

		public override string ToString()
		{
			return string.Format("[ScheduledDetector: {0}]", m_detector);
		}
	}
}
