/*
 * Store front for IAPs, item unlocks and rewarded ads, which is also an event dispatcher.
 */
using ValleRia.AppStores;
using ValleRia.AppStores.Events;
using ValleRia.Events;

public interface IStore : IEventDispatcher, IEventReceiver
{
    void EnableIAPs();
    void ListenForIAPs();
    void BuyIAP(Product _product);
    void RestoreIAPs();
    void UnlockItem(string _itemID);
    /// <summary>
    /// _maxRetryCycles defaults to 2; TotalAds, PlacementID, MaxRetryCycles and RewardID expose
    /// values of the same kinds.
    /// </summary>
    bool ShowRewardedAd(int _totalAds, string _placementID, string _reward, int _maxRetryCycles = 2);
    bool ReplayRewardedAd();

    int TotalAds { get; }
    string PlacementID { get; }
    int MaxRetryCycles { get; }
    string RewardID { get; }
    bool IsCurrentlyRestoringPurchases { get; }
}
