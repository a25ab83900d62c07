namespace ValleRia.Ads.Events
{
	/// <summary>
	/// The user skipped (closed early) the ad shown for the config.
	/// </summary>
	public class AdSkip : AbstractAdEvent
	{
		public const string EVENT_ID = "AdSkip";

		public AdSkip(NetworkConfigForPlacement _config)
			: base(EVENT_ID, _config)
		{
		}
	}
}
