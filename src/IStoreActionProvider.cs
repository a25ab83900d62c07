/*
 * Supplies an IAction for each store moment: requesting IAP info, purchasing, restoring, unlocking
 * items, rewarded ads and connection failures. Setup takes an event dispatcher, and most getters
 * receive the store event they react to, so an implementation can build its reaction from that
 * event's data.
 */
using ValleRia.Actions;
using ValleRia.AppStores;
using ValleRia.AppStores.Events;
using ValleRia.Events;
using UnityEngine;
using AnimationOrTween;

public interface IStoreActionProvider
{
    string Name { get; }
    void Setup(IEventDispatcher _dispatcher);
    IAction GetWillRequestIAPInfo();
    IAction GetIAPInfoReady(IAPInfoReady _event);
    IAction GetIAPInfoNotReady(IAPInfoNotReady _event);

    IAction GetWillPurchaseIAP(Product _product);
    /// <summary>
    /// Several result actions take an optional follow-up action, null by default, for when the
    /// notification closes.
    /// </summary>
    IAction GetIAPSuccess(IAPSuccess _event, IAction _onNotificationClosed = null);
    IAction GetIAPFailure(IAPFailure _event, IAction _onNotificationClosed = null);
    IAction GetNullIAPProduct(string _originalResourceID, IAction _onNotificationClosed = null);
    IAction GetPurchaseResultCancel(PurchaseResult _event);
    IAction GetPurchaseResultDefer(PurchaseResult _event);
    IAction GetPurchaseResultRestore(PurchaseResult _event);

    /// <summary>
    /// Restoring covers preparation, a start action that takes an onReady follow-up, per-item
    /// success, failure and restore results, and a final all-restored result.
    /// </summary>
    IAction GetPrepareToRestoreIAPs();
    IAction GetWillRestoreIAPs(IAction _onReady);
    IAction GetIAPSuccessWhileRestoring(IAPSuccess _event);
    IAction GetIAPFailureWhileRestoring(IAPFailure _event);
    IAction GetIAPRestored(IAPRestored _event);
    IAction GetIAPNotRestored(IAPNotRestored _event);
    IAction GetAllIAPsRestored(AllIAPsRestored _event);

    IAction GetWillUnlock(string _resourceID);
    IAction GetUnlockInProgress(UnlockInProgress _event);
    IAction GetUnlockNotEnoughResources(UnlockNotEnoughResources _event);
    IAction GetUnlockNotAllowed(UnlockNotAllowed _event);
    IAction GetUnlockSuccess(UnlockSuccess _event, IAction _onNotificationClosed = null);
    IAction GetUnlockFailure(UnlockFailure _event, IAction _onNotificationClosed = null);

    IAction GetPurchasePointless(PointlessPurchase _event);

    IAction GetRewardedAdsViewSuccessCustom(RewardedAdsSuccess _event);
    IAction GetRewardedAdsViewFailure(RewardedAdsFailure _event);

    /// <summary>
    /// Connection failures get separate actions for IAP info, a purchase and a restore, plus one
    /// for an IAP that is not supported.
    /// </summary>
    IAction GetConnectionFailureForIAPInfo();
    IAction GetConnectionFailureForIAP();
    IAction GetCannotPurchaseIAPNotSupported(string _iapID);
    IAction GetConnectionFailureForIAPRestore();
}
