namespace ValleRia.Ads
{
	/// <summary>
	/// Kinds of ads a placement shows and a network serves.
	/// </summary>
	public enum AdType
	{
		AdTypeInterstitial,
		AdTypeBanner,
		AdTypeVideo,
		AdTypeRewardedVideo
	}
}
