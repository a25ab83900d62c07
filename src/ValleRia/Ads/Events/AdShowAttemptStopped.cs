using ValleRia.Events;

namespace ValleRia.Ads.Events
{
	/// <summary>
	/// A display attempt at a placement ended without the ad being shown.
	/// </summary>
	public class AdShowAttemptStopped : Event
	{
		public const string EVENT_ID = "AdShowAttemptStopped";

		private string m_placement;

		public AdShowAttemptStopped(string _placementID)
			: base(EVENT_ID)
		{
			m_placement = _placementID;
		}

		public string Placement { get { return m_placement; } }

		public override string ToString()
		{
			return string.Format("[AdShowAttemptStopped Placement={0}]", m_placement);
		}
	}
}
