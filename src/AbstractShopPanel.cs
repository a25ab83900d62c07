/*
 * Base of the panels that sell things (theme shop, results, options). While enabled it owns a
 * StoreClient built with the panel's StoreActionProvider, and the shop calls (EnableIAPs, RestoreIAPs,
 * BuyIAPItem, UnlockItem) go through it. Store outcomes that change what the player owns refresh
 * the panel (Refresh); every store event then goes to NotifyCustom. Subclasses hook in through
 * EnableShopCustom, DisableShopCustom and OnCloseShopCustom. MainMenuScene pauses its own store
 * while a shop panel is open.
 */
using ValleRia.Application;
using ValleRia.Events;
using ValleRia.Network.Connectivity;

public abstract class AbstractShopPanel : AbstractPanel, IEventReceiver {

    private StoreClient m_storeClient;

    /// <summary>
    /// The actions the store runs for this panel; the full store reactions by default.
    /// </summary>
    protected virtual IStoreActionProvider StoreActionProvider {
        get { return StoreActionProviderFactory.GetDefaultProvider(PanelID); }
    }

    #region AbstractPanel

    protected override void InitializeCustom() {
    }

    protected override void EnableCustom() {
        m_storeClient = new StoreClient(StoreActionProvider, new SimpleStoreIAPPolicy(true, !AppConfig.LuminusOfflineOnly),
                                        ServicesByID.GetService<IBroadcastingDetector>(ServicesConsts.kDradatiaConnectivityDetector));
        m_storeClient.AddListener(this);
        EnableShopCustom();
    }

    protected override void DisableCustom() {
        DisableShopCustom();
        if (m_storeClient != null) {
            m_storeClient.RemoveListener(this);
            m_storeClient.Destroy();
            m_storeClient = null;
        }
    }

    protected override void OnCloseCustom(OnCloseDestroyPolicy _policy) {
        OnCloseShopCustom();
    }

    #endregion

    #region Hooks

    protected abstract void EnableShopCustom();
    protected abstract void DisableShopCustom();

    protected virtual void OnCloseShopCustom() {
    }

    /// <summary>
    /// Brings the panel's items up to date with what the player owns.
    /// </summary>
    protected abstract void Refresh();

    protected virtual void NotifyCustom(Event _event) {
    }

    #endregion

    #region Shop calls

    protected void EnableIAPs() {
        m_storeClient.EnableIAPs();
    }

    protected void RestoreIAPs() {
        m_storeClient.RestoreIAPs();
    }

    protected void BuyIAPItem(string _resourceID) {
        m_storeClient.BuyIAP(_resourceID);
    }

    protected void UnlockItem(string _resourceID) {
        m_storeClient.UnlockItem(_resourceID);
    }

    #endregion

    public void notify(Event _event) {
        switch (_event.type) {
            case IAPInfoReady.EVENT_ID:
            case IAPSuccess.EVENT_ID:
            case UnlockSuccess.EVENT_ID:
            case StoreConsts.EVENT_ID_UPDATE_ALL_ELEMENTS:
            case "UserStateChange":
                Refresh();
                break;
        }
        NotifyCustom(_event);
    }
}
