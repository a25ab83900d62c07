namespace ValleRia.Ads.Events
{
	/// <summary>
	/// A video (or survey) played to the end; Reward is what the network reported, if anything.
	/// </summary>
	public class VideoAdCompleteSuccess : AbstractAdEvent
	{
		public const string EVENT_ID = "VideoAdCompleteSuccess";

		private string m_reward;

		public VideoAdCompleteSuccess(NetworkConfigForPlacement _config, string _reward)
			: base(EVENT_ID, _config)
		{
			m_reward = _reward;
		}

		public string Reward { get { return m_reward; } }
	}
}
