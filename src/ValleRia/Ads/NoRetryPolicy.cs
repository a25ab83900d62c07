namespace ValleRia.Ads
{
	/// <summary>
	/// Never retries: the first failed display ends the attempt.
	/// </summary>
	public class NoRetryPolicy : IAdRetryPolicy
	{
		public bool ShouldRetry(AdPlacement _placement, int _failedAttempts)
		{
			return false;
		}
	}
}
