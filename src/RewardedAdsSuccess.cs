using ValleRia.Events;

/**
 * The player completed the full series of ads. Give the user the rewarded ads.
 */
public class RewardedAdsSuccess : Event
{
    public const string EVENT_ID = "RewardedAdsSuccess";

    private int m_shown;
    private string m_rewardID;

    public RewardedAdsSuccess(int _shown, string _reward)
        : base(EVENT_ID)
    {
        m_shown = _shown;
        m_rewardID = _reward;
    }

    public int Shown
    {
        get { return m_shown; }
    }

    public string RewardID
    {
        get { return m_rewardID; }
    }
}
