namespace ValleRia.Ads.Events
{
	/// <summary>
	/// A video (or survey) started playing for the config.
	/// </summary>
	public class VideoAdStarted : AbstractAdEvent
	{
		public const string EVENT_ID = "VideoAdStarted";

		public VideoAdStarted(NetworkConfigForPlacement _config)
			: base(EVENT_ID, _config)
		{
		}
	}
}
