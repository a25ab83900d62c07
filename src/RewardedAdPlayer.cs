/*
 * Plays a run of rewarded videos at one placement and reports whether the whole run finished.
 * StartShowing resets the counters, subscribes to the publisher and shows the first video. Each
 * VideoAdCompleteSuccess raises the shown count and schedules the next video 10 ms later. Once
 * TotalAds is reached, the player unsubscribes and dispatches RewardedAdsShownCompletely. Each
 * AdShowAttemptStopped counts as one retry cycle and retries at once; after MaxRetryCycles stops,
 * the player unsubscribes and dispatches RewardedAdsFailedToComplete. The publisher comes from
 * ServicesByType in the constructor, so that service must be registered first.
 */
using System;
using ValleRia.Ads;
using ValleRia.Ads.Events;
using ValleRia.Application;
using ValleRia.Events;
using ValleRia.Logging;
using ValleRia.Tick;

public class RewardedAdPlayer : EventDispatcher, IEventReceiver
{
	private IAdPublisher m_ads;
	private int m_totalAds;
	private string m_placementID;
	private string m_reward;
	private int m_maxRetryCycles;
	/// <summary>
	/// Threshold read by HasEnoughAds; it starts equal to the total.
	/// </summary>
	private int m_adsToBeConsideredEnough;

	private int m_shownAds = 0;
	private int m_completedRetries = 0;

	public RewardedAdPlayer (int _totalAds, string _placementID, string _reward, int _maxRetryCycles = 2) {
		m_totalAds = m_adsToBeConsideredEnough = _totalAds;
		m_placementID = _placementID;
		m_reward = _reward;
		m_maxRetryCycles = _maxRetryCycles;
		
		m_ads = ServicesByType.GetService<IAdPublisher>();
	}

	public void Destroy() {
		StopListeningToAdUpdates();
	}

	/// <summary>
	/// Values outside 0..TotalAds fall back to TotalAds; with 3 total, 5 becomes 3 while 2 is kept.
	/// </summary>
	public void SetNumberOfAdsToBeConsideredEnough(int _enough) {
		if(_enough >= 0 && _enough <= m_totalAds) {
			m_adsToBeConsideredEnough = _enough;
		} else {
			m_adsToBeConsideredEnough = m_totalAds;
		}
	}

	public bool HasEnoughAds {
		get {
			// Compares the publisher's ready-ad count with the threshold; 2 ready against a
			// threshold of 3 gives false.
			return(m_ads.GetAvailableAdsAtPlacement(m_placementID) >= m_adsToBeConsideredEnough);
		}
	}

	public void StartShowing() {
		// Subscribing before the first ShowAd means any result event that call raises reaches
		// notify.
		m_ads.AddListener(this);
		m_shownAds = 0;
		m_completedRetries = 0;

		// Analytics
		U13Analytics.Instance.DisplayAd(m_placementID, m_reward, m_totalAds, m_shownAds + 1);

		ShowAd();
	}

	public int ShownAds {
		get {
			return m_shownAds;
		}
	}

	public int TotalAds {
		get {
			return m_totalAds;
		}
	}

	public string RewardID {
		get {
			return m_reward;
		}
	}

	public string PlacementID {
		get {
			return m_placementID;
		}
	}

	public int MaxRetryCycles {
		get {
			return m_maxRetryCycles;
		}
	}

	private void ShowAd() {
		// The returned details only choose which analytics record is sent; the run advances on
		// later events, not on this value.
		AdDisplayDetails details = m_ads.DisplayRewardedVideoAtPlacement(m_placementID, m_reward);
		if(details.WillDisplay) {
			U13Analytics.Instance.AdDisplayAttempt(details, TotalAds, m_shownAds + 1, MaxRetryCycles);
		} else {
			U13Analytics.Instance.DisplayAdBlocked(details, TotalAds, m_shownAds + 1, MaxRetryCycles);
		}
	}

	private void HandleAdSuccess(VideoAdCompleteSuccess _videoEvent) {
		m_shownAds ++;
		U13Analytics.Instance.AdDisplaySuccess(m_placementID, _videoEvent.Network, m_reward, m_totalAds, m_shownAds);
		
		// With 3 total ads, the first two successes schedule the next video and the third triggers
		// the reward.
		if(m_shownAds >= m_totalAds) {
			GiveReward();
		} else {
			TickHelper.SetTimeout(TimeSpan.FromMilliseconds(10), delegate(float dt) {
				ShowAd();
			});
		}
	}

	/// <summary>
	/// Only records analytics; a failed show moves neither the shown count nor the retry cycle,
	/// which advances only on AdShowAttemptStopped.
	/// </summary>
	private void HandleAdFailure(AdShowResult _event) {
		U13Analytics.Instance.AdDisplayFailure(m_placementID, _event.Network, m_reward, m_totalAds, m_shownAds + 1);
	}

	private void HandleStoppedAttempts() {
		m_completedRetries ++;
		// Analytics
		U13Analytics.Instance.AdDisplayAttemptsStopped(m_placementID, string.Empty, m_reward, m_totalAds, m_shownAds + 1);

		// With the default of 2 cycles, the first stop retries and the second ends the run with
		// the failure event.
		if(m_completedRetries >= m_maxRetryCycles) {
			RewardedAdsFailedToComplete failedEvt = new RewardedAdsFailedToComplete(m_reward, m_totalAds, m_shownAds);
			// Unsubscribing before dispatching keeps publisher events raised while listeners
			// handle the failure from reaching this player.
			StopListeningToAdUpdates();
			DispatchEvent(failedEvt);
		} else {
			// Analytics
			U13Analytics.Instance.AdWillRetry(m_placementID, string.Empty, m_reward, m_totalAds, m_shownAds + 1);

			// Try again ;)
			ShowAd();
		}
	}

	private void GiveReward() {
		StopListeningToAdUpdates();
		DispatchEvent(new RewardedAdsShownCompletely(m_reward, m_totalAds, m_shownAds));
	}

	private void StopListeningToAdUpdates() {
		m_ads.RemoveListener(this);
	}

	public void notify(ValleRia.Events.Event _event) {
		switch(_event.type) {
		case VideoAdCompleteSuccess.EVENT_ID:
			{
				VideoAdCompleteSuccess castEvent = (VideoAdCompleteSuccess)_event;
				HandleAdSuccess(castEvent);
			}
			break;
			
		case AdShowResult.EVENT_ID:
			{
				AdShowResult castEvent = _event as AdShowResult;
				// Successful show results are ignored here; success is counted only from
				// VideoAdCompleteSuccess.
				if(!castEvent.Success) {
					HandleAdFailure(castEvent);
				}
			}
			break;
			
		case AdShowAttemptStopped.EVENT_ID:
			{
				HandleStoppedAttempts();
			}
			break;
		}
	}
}
