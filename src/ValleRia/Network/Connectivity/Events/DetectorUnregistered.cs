/*
 * Event DetectorLocator dispatches for the detector leaving an id, either on removal or just
 * before a replacement; it carries the id and the outgoing detector.
 */
using ValleRia.Events;

namespace ValleRia.Network.Connectivity.Events {
	public class DetectorUnregistered : Event {
		public const string EVENT_ID = "DetectorUnregistered";

		private IBroadcastingDetector m_detector;

		private string m_id;

		public DetectorUnregistered(string _id, IBroadcastingDetector _detector) : base(EVENT_ID)
		{
			m_id = _id;
			m_detector = _detector;
		}

		public IBroadcastingDetector Detector{ get{ return m_detector; } }

		public string RegisteredID{ get{ return m_id; } }

		public override string ToString()
		{
			return string.Format("[DetectorUnregistered: RegisteredID={0}]", RegisteredID);
		}
	}
}
