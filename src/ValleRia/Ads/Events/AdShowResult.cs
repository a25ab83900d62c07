namespace ValleRia.Ads.Events
{
	/// <summary>
	/// A network's answer to a show: whether the ad was shown, and the reward ID of a rewarded show.
	/// </summary>
	public class AdShowResult : AbstractAdEvent
	{
		public const string EVENT_ID = "AdShowResult";

		private bool m_success;
		private string m_rewardID;

		public AdShowResult(NetworkConfigForPlacement _config, bool _success, string _rewardID)
			: base(EVENT_ID, _config)
		{
			m_success = _success;
			m_rewardID = _rewardID;
		}

		public bool Success { get { return m_success; } }

		public string RewardID { get { return m_rewardID; } }

		public override string ToString()
		{
			return string.Format("[AdShowResult Placement={0}, Network={1}, Success={2}, RewardID={3}]", Placement, Network, m_success, m_rewardID);
		}
	}
}
