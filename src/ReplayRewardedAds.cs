using ValleRia.Events;

/**
 * The user replayed the rewarded ads.
 */
public class ReplayRewardedAds : Event
{
    public const string EVENT_ID = "ReplayRewardedAds";

    public ReplayRewardedAds()
        : base(EVENT_ID)
    {
    }
}
