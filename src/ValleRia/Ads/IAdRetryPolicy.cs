namespace ValleRia.Ads
{
	/// <summary>
	/// Decides whether <see cref="AdPublisher"/> tries a placement's display again after the network
	/// reported that the ad was not shown.
	/// </summary>
	public interface IAdRetryPolicy
	{
		bool ShouldRetry(AdPlacement _placement, int _failedAttempts);
	}
}
