/*
 * Wraps an AdPublisher behind IAdPublisher and adds a global filter check, analytics calls and
 * debug logging around display and caching requests. The constructor subscribes this object to the
 * publisher's events before registering every network manager and placement from the setup.
 * Placement lookups by ID therefore have data as soon as construction ends. Publisher events
 * arrive in notify, which mutes or unmutes music and runs the touch and back-button hooks around
 * video ads. It then re-dispatches each event unchanged to this object's own listeners, so callers
 * subscribe here and not on the publisher.
 */
using System.Collections.Generic;
using ValleRia.Ads;
using ValleRia.Ads.Events;
using ValleRia.Application;
using ValleRia.Core;
using ValleRia.Events;
using ValleRia.Logging;
using UnityEngine;

public class Ads : EventDispatcher, IAdPublisher {

	/// <summary>
	/// GameObjects destroyed by UnblockTouches when a video ad is skipped or closed.
	/// </summary>
	private readonly List<GameObject> m_touchesBlockers = new List<GameObject>();
	/// <summary>
	/// Cleared by EnableBackButton, but only on the Windows and Windows Phone platforms.
	/// </summary>
	private readonly List<System.Action> m_backHandlers = new List<System.Action>();
	private IGlobalAdFilter m_globalFilter;
	private AdPublisher m_ads;


	
	public Ads(AdPublisher _publisher, IGlobalAdFilter _globalFilter, IAdSetup _setup) {
		m_ads = _publisher;
		m_globalFilter = _globalFilter;

		// Listening starts before managers and placements are added, so any event raised during
		// registration also reaches notify.
		m_ads.AddListener(this);

		RegisterNetworks(_setup.AllManagers);
		RegisterPlacements(_setup.AllPlacements);

	}


	private void RegisterNetworks(IEnumerable<AbstractAdNetworkMgr> _managers) {
		foreach (var manager in _managers) {
			m_ads.AddManager(manager);
		}
	}

	private void RegisterPlacements(IEnumerable<AdPlacement> _placements) {
		foreach (var placement in _placements) {
			m_ads.AddPlacement(placement);
		}
	}

	public AdPlacement GetAdPlacement (string _placementID) {
		return m_ads.GetAdPlacement(_placementID);
	}

	/// <summary>
	/// The global filter is checked first. A rejected placement gets a locally built
	/// AdDisplayDetails whose message names the filter, and neither the publisher nor analytics is
	/// called.
	/// </summary>
	public AdDisplayDetails DisplayAdAtPlacement (string _placementID, string _networkID = null) {
		if(! m_globalFilter.AllowAds(GetAdPlacement(_placementID))) {
			return new AdDisplayDetails(null, string.Empty, string.Empty, false, "Not allowed to display ads by " + m_globalFilter);
		}

		// Recorded before the publisher call, so analytics sees the request even when the
		// publisher then declines it.
		U13Analytics.Instance.DisplayAd(_placementID);
		
		var result = m_ads.DisplayAdAtPlacement(_placementID, _networkID);
		SW.Logger.Debug("DisplayAdAtPlacement, willDisplay=" + result.WillDisplay + ", message=" + result.Message);

		// The publisher's WillDisplay decides whether analytics gets an attempt record or a
		// blocked record.
		if(result.WillDisplay) {
			U13Analytics.Instance.AdDisplayAttempt(result);
		} else {
			U13Analytics.Instance.DisplayAdBlocked(result);
		}

		return result;
	}

	/// <summary>
	/// The global filter is not consulted here, so rewarded requests go straight to the publisher,
	/// and this path sends no analytics.
	/// </summary>
	public AdDisplayDetails DisplayRewardedVideoAtPlacement (string _placementID, string _rewardID, string _networkID = null) {
		var result = m_ads.DisplayRewardedVideoAtPlacement(_placementID, _rewardID, _networkID);
		SW.Logger.Debug("DisplayRewardedVideoAtPlacement, message=" + result.Message);
		return result;
	}

	/// <summary>
	/// Returns false without asking the publisher when the filter rejects the placement; otherwise
	/// returns the publisher's own result.
	/// </summary>
	public bool CacheAdAtPlacement (string _placementID, string _networkID = null) {
		SWLogger.Debug("Cache ad at " + _placementID + ", network: " + _networkID);
		if(! m_globalFilter.AllowAds(GetAdPlacement(_placementID))) {
			ValleRia.Logging.Logger.Debug("Blocked caching of ad at " + _placementID);
			return false;
		}

		return m_ads.CacheAdAtPlacement(_placementID, _networkID);
	}

	public int GetAvailableAdsAtPlacement (string _placementID, string _networkID = null) {
		return m_ads.GetAvailableAdsAtPlacement(_placementID, _networkID);
	}

	public void StopDisplayingAdForPlacement (string _placementID) {
		m_ads.StopDisplayingAdForPlacement(_placementID);
	}

	public void CacheAllAds () {
		m_ads.CacheAllAds();
	}

	/// <summary>
	/// Reacts to known event types first, then re-dispatches every event at the end, whether or not
	/// a case matched.
	/// </summary>
	public void notify(ValleRia.Events.Event _event) {
		SW.Logger.Info("Event received in Ads: <color=#ffffff><b>" + _event + "</b></color>");

		switch(_event.type) {
		case AdShowResult.EVENT_ID:
		{
			var castEvent = (AdShowResult)_event;
			if(castEvent.RewardID != null) {
				// it must be handled by user code
				break;
			}

			if(castEvent.Success) {
				SW.Logger.Info("Ads: Ad displayed OK");
			} else {
				SW.Logger.Info("Ads: Ad display Failed");
			}

			break;
		}
		// A skip releases touches and the back button the same way a close does, but leaves the
		// music state alone.
		case AdSkip.EVENT_ID: {
			var castEvent = _event as AdSkip;
			UnblockTouches();
			EnableBackButton();
			break;
		}
		// Mutes music, blocks touches and disables the back button for the duration of the video;
		// VideoAdClosed reverses all three.
		case VideoAdStarted.EVENT_ID: {
			SW.Logger.Info("Ads: Video ad started. Will now pause the bg music.");
			SoundMgr.MuteMusic();
			BlockTouches();
			DisableBackButton();
			break;
		}
		case VideoAdClosed.EVENT_ID: {
			SW.Logger.Info("Ads: Video ad closed. Will now resume the bg music.");
			SoundMgr.UnmuteMusic();
			UnblockTouches();
			EnableBackButton();
			break;
		}
		case VideoAdCompleteSuccess.EVENT_ID: {
			var castEvent = (VideoAdCompleteSuccess)_event;

			SW.Logger.Info("Ads: Video ad completed");
			if(castEvent.Reward != null) {
				SW.Logger.Info("Ads: User should get the reward for: " + castEvent.Reward);
			}
			break;
		}
		}

		DispatchEvent(_event);
	}

	private void BlockTouches() {
	}
	
	private void UnblockTouches() {
		m_touchesBlockers.ForEach(delegate(GameObject blocker) {
			UnityEngine.Object.Destroy(blocker);
		});
	}

	private void DisableBackButton() {
		if(!SW.PlatformIsWindows && SW.PlatformIsWindowsPhone) {
		}
	}
	
	private void EnableBackButton() {
		if (SW.CurrentPlatform == PlatformConsts.Platform.WINDOWS || SW.CurrentPlatform == PlatformConsts.Platform.WINDOWS_PHONE) {
			m_backHandlers.Clear();
		}
	}
	
	private GameObject GetCurrentScene() {
		return null;
	}
}
