/*
 * The app's entry to ads: caches, counts and displays ads by placement ID and dispatches the ad
 * events of the networks (AdShowResult, AdSkip, AdHide, video events) and AdShowAttemptStopped when
 * a display attempt ends without a show. It receives those events from the network managers.
 */
using ValleRia.Events;

namespace ValleRia.Ads
{
	/// <summary>
	/// Publishes ads at placements.
	/// </summary>
	public interface IAdPublisher : IEventDispatcher, IEventReceiver
	{
		AdPlacement GetAdPlacement(string _placementID);
		AdDisplayDetails DisplayAdAtPlacement(string _placementID, string _networkID = null);
		AdDisplayDetails DisplayRewardedVideoAtPlacement(string _placementID, string _rewardID, string _networkID = null);
		bool CacheAdAtPlacement(string _placementID, string _networkID = null);
		int GetAvailableAdsAtPlacement(string _placementID, string _networkID = null);
		void StopDisplayingAdForPlacement(string _placementID);
		void CacheAllAds();
	}
}
