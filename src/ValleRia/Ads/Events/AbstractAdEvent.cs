using ValleRia.Events;

namespace ValleRia.Ads.Events
{
	/// <summary>
	/// Base of the ad events a network reports for a config; Placement and Network come from that
	/// config and are null when it is null.
	/// </summary>
	public abstract class AbstractAdEvent : Event
	{
		private NetworkConfigForPlacement m_config;

		protected AbstractAdEvent(string _eventID, NetworkConfigForPlacement _config)
			: base(_eventID)
		{
			m_config = _config;
		}

		public NetworkConfigForPlacement Config { get { return m_config; } }

		public string Placement { get { return m_config != null && m_config.Placement != null ? m_config.Placement.PlacementID : null; } }

		public string Network { get { return m_config != null ? m_config.NetworkID : null; } }

		public override string ToString()
		{
			return string.Format("[{0} Placement={1}, Network={2}]", type, Placement, Network);
		}
	}
}
