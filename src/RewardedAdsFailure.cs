using ValleRia.Events;

/**
 * Failed to show the full series of ads. Do not give the user the rewarded ads.
 */
public class RewardedAdsFailure : Event
{
    public const string EVENT_ID = "RewardedAdsFailure";

    private int m_shown;
    private int m_total;
    private string m_rewardID;

    public RewardedAdsFailure(int _shown, int _total, string _reward)
        : base(EVENT_ID)
    {
        m_shown = _shown;
        m_total = _total;
        m_rewardID = _reward;
    }

    public int Shown
    {
        get { return m_shown; }
    }

    public int Total
    {
        get { return m_total; }
    }

    public string RewardID
    {
        get { return m_rewardID; }
    }
}
