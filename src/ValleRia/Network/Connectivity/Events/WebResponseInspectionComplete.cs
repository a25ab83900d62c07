/*
 * Event carrying one fixed boolean verdict from a response inspector. Both inspectors shown send
 * false whenever they are given a null response.
 */
using ValleRia.Events;

namespace ValleRia.Network.Connectivity.Events {
	public class WebResponseInspectionComplete : Event {
		public const string EVENT_ID = "ResponseInspectionComplete";

		private bool m_validResponse;

		public WebResponseInspectionComplete(bool _validResponse) : base(EVENT_ID)
		{
			m_validResponse = _validResponse;
		}

		public bool IsResponseValid()
		{
			return m_validResponse;
		}

		public override string ToString()
		{
			return string.Format("[WebResponseInspectionComplete IsResponseValid={0}]", IsResponseValid());
		}
	}
}
