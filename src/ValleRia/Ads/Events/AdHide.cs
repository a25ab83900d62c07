namespace ValleRia.Ads.Events
{
	/// <summary>
	/// The ad shown for the config was hidden.
	/// </summary>
	public class AdHide : AbstractAdEvent
	{
		public const string EVENT_ID = "AdHide";

		public AdHide(NetworkConfigForPlacement _config)
			: base(EVENT_ID, _config)
		{
		}
	}
}
