namespace ValleRia.Ads.Events
{
	/// <summary>
	/// The video (or survey) of the config was closed, whatever its outcome.
	/// </summary>
	public class VideoAdClosed : AbstractAdEvent
	{
		public const string EVENT_ID = "VideoAdClosed";

		public VideoAdClosed(NetworkConfigForPlacement _config)
			: base(EVENT_ID, _config)
		{
		}
	}
}
