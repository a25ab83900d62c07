/*
 * Event DetectorLocator dispatches after storing a detector under an id, carrying both the id and
 * the detector; ToString shows only the id.
 */
using ValleRia.Events;

namespace ValleRia.Network.Connectivity.Events {
	public class DetectorRegistered : Event {
		public const string EVENT_ID = "DetectorRegistered";

		private IBroadcastingDetector m_detector;

		private string m_id;

		public DetectorRegistered(string _id, IBroadcastingDetector _detector)
			: base(EVENT_ID)
		{
			m_id = _id;
			m_detector = _detector;
		}

		public IBroadcastingDetector Detector{ get{ return m_detector; } }

		public string RegisteredID{ get{ return m_id; } }

		public override string ToString()
		{
			return string.Format("[DetectorRegistered: RegisteredID={0}]", RegisteredID);
		}
	}
}
