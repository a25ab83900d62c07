/*
 * Returns a new NullAction from every Get method, so a flow using this provider shows no indicator
 * or panel, reports no analytics and never runs the callbacks passed in. It keeps only a name and
 * ignores the dispatcher given to Setup. It does not derive from FullStoreActionProvider, so
 * changes there do not reach it.
 */
using ValleRia.Actions;
using ValleRia.AppStores;
using ValleRia.AppStores.Events;
using ValleRia.Events;
using Debug = System.Diagnostics.Debug;

public class NOOPStoreActionProvider : IStoreActionProvider {
    private string m_name;

    /// <summary>
    /// Unlike the other providers, the name has no default and must be passed.
    /// </summary>
    public NOOPStoreActionProvider(string _name) {
        m_name = _name;
    }

    #region IStoreActionProvider implementation

    /// <summary>
    /// The dispatcher is not kept, because no method here dispatches events.
    /// </summary>
    public void Setup(IEventDispatcher _dispatcher) {
        // Do nothing
    }

    /// <summary>
    /// A new NullAction is allocated on each call.
    /// </summary>
    public IAction GetWillRequestIAPInfo() {
        return new NullAction();
    }

    public IAction GetIAPInfoReady(IAPInfoReady _event) {
        return new NullAction();
    }

    public IAction GetIAPInfoNotReady(IAPInfoNotReady _event) {
        return new NullAction();
    }

    public IAction GetWillPurchaseIAP(Product _product) {
        return new NullAction();
    }

    /// <summary>
    /// _onNotificationClosed is ignored, so a caller that relies on it to continue its flow will
    /// not continue.
    /// </summary>
    public IAction GetIAPSuccess(IAPSuccess _event, IAction _onNotificationClosed = null) {
        return new NullAction();
    }

    public IAction GetIAPFailure(IAPFailure _event, IAction _onNotificationClosed = null) {
        return new NullAction();
    }

    public IAction GetNullIAPProduct(string _originalResourceID, IAction _onNotificationClosed = null) {
        return new NullAction();
    }

    public IAction GetPurchaseResultCancel(PurchaseResult _event) {
        return new NullAction();
    }

    public IAction GetPurchaseResultDefer(PurchaseResult _event) {
        return new NullAction();
    }

    public IAction GetPurchaseResultRestore(PurchaseResult _event) {
        return new NullAction();
    }

    public IAction GetPrepareToRestoreIAPs() {
        return new NullAction();
    }

    /// <summary>
    /// _onReady is not executed, unlike in FullStoreActionProvider, where it runs between hiding
    /// the indicator and opening the progress panel.
    /// </summary>
    public IAction GetWillRestoreIAPs(IAction _onReady) {
        return new NullAction();
    }

    public IAction GetIAPSuccessWhileRestoring(IAPSuccess _event) {
        return new NullAction();
    }

    public IAction GetIAPFailureWhileRestoring(IAPFailure _event) {
        return new NullAction();
    }

    public IAction GetIAPRestored(IAPRestored _event) {
        return new NullAction();
    }

    public IAction GetIAPNotRestored(IAPNotRestored _event) {
        return new NullAction();
    }

    public IAction GetAllIAPsRestored(AllIAPsRestored _event) {
        return new NullAction();
    }

    public IAction GetWillUnlock(string _resourceID) {
        return new NullAction();
    }

    public IAction GetUnlockInProgress(UnlockInProgress _event) {
        return new NullAction();
    }

    public IAction GetUnlockNotEnoughResources(UnlockNotEnoughResources _event) {
        return new NullAction();
    }

    public IAction GetUnlockNotAllowed(UnlockNotAllowed _event) {
        return new NullAction();
    }

    public IAction GetUnlockSuccess(UnlockSuccess _event, IAction _onNotificationClosed = null) {
        return new NullAction();
    }

    public IAction GetUnlockFailure(UnlockFailure _event, IAction _onNotificationClosed = null) {
        return new NullAction();
    }

    public IAction GetPurchasePointless(PointlessPurchase _event) {
        return new NullAction();
    }

    public IAction GetRewardedAdsViewSuccessCustom(RewardedAdsSuccess _event) {
        return new NullAction();
    }

    public IAction GetRewardedAdsViewFailure(RewardedAdsFailure _event) {
        return new NullAction();
    }

    public IAction GetConnectionFailureForIAPInfo() {
        return new NullAction();
    }

    public IAction GetConnectionFailureForIAP() {
        return new NullAction();
    }

    public IAction GetCannotPurchaseIAPNotSupported(string _iapID) {
        return new NullAction();
    }

    public IAction GetConnectionFailureForIAPRestore() {
        return new NullAction();
    }

    public string Name {
        get {
            return m_name;
        }
    }

    #endregion
}
