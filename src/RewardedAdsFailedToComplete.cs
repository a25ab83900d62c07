/*
 * Event dispatched when a rewarded run gives up after its retry cycles. It carries the reward ID,
 * the total ads required and how many were shown before stopping.
 */
using ValleRia.Events;

public class RewardedAdsFailedToComplete : Event {

	public const string EVENT_ID = "RewardedAdsFailedToComplete";

	private int m_totalAds;
	private int m_shownAds;
	private string m_rewardID;

	public RewardedAdsFailedToComplete(string _reward, int _total, int _shown) : base (EVENT_ID) {
		m_rewardID = _reward;
		m_totalAds = _total;
		m_shownAds = _shown;
	}

	public int ShownAds {
		get {
			return(m_shownAds);
		}
	}

	public int TotalAds {
		get{
			return(m_totalAds);
		}
	}

	public string RewardID {
		get{
			return(m_rewardID);
		}
	}
}
