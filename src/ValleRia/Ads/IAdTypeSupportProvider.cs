namespace ValleRia.Ads
{
	/// <summary>
	/// Tells a placement which networks can serve it: whether a network supports an ad type, and
	/// whether it has an ad ready for a config.
	/// </summary>
	public interface IAdTypeSupportProvider
	{
		bool SupportsAdType(string _networkID, AdType _adType);
		bool HasAvailableAd(NetworkConfigForPlacement _config);
	}
}
