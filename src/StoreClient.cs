/*
 * Wraps a Store and relays its outcomes to the game through an IStoreActionProvider while also
 * re-dispatching every store event to its own listeners. Public operations do nothing while the
 * client is inactive and run a provider "will..." action before the real work. When a connection
 * detector was supplied, a ConnectorBasedDualAction chooses between the real operation and a
 * no-connection handler. notify receives events from both the Store and SW.AppStore, maps each
 * known event type to a provider action, then dispatches the event onward. Deactivate swaps in a
 * no-op provider and detaches from the app store; Activate reverses both.
 */
using UnityEngine;
using System;
using ValleRia.Actions;
using ValleRia.AppStores;
using ValleRia.AppStores.Events;
using ValleRia.Core;
using ValleRia.Events;
using ValleRia.Network.Connectivity;
using ValleRia.Utils;
using ValleRia.Application;
using Brimenex;
using Brimenex.Events;
using Brimenex.Core;
using Brimenex.Resources;

public class StoreClient : EventDispatcher, IStore 
{
	private Store m_store;
	private IStoreActionProvider m_actionProvider;
	/// <summary>
	/// Non-null only while deactivated; the ActionProvider property prefers it over the real
	/// provider.
	/// </summary>
	private IStoreActionProvider m_noopActionProvider;
	private bool m_active;
    private IStoreIAPPolicy m_iapPolicy;
    /// <summary>
    /// Holds the most recent connection-gated action; each gated call replaces it.
    /// </summary>
    private ConnectorBasedDualAction m_connectionBasedAction;
    private IBroadcastingDetector m_connectionDetector;
    private InstanceCounter m_counter;

    public StoreClient(IStoreActionProvider _actionProvider, IStoreIAPPolicy _iapPolicy, IBroadcastingDetector _detector)
    {
		m_actionProvider = _actionProvider;
        m_noopActionProvider = null;
        m_iapPolicy = _iapPolicy;
        m_connectionDetector = _detector;
        m_store = new Store();
		// The client is registered as a listener of its own Store, so store results arrive through
		// notify below.
		m_store.AddListener(this);
        // The provider receives this client during construction, before the client is marked
        // active.
        m_actionProvider.Setup(this);
		m_active = true;
        SW.AppStore.AddListener(this);
        m_counter = new InstanceCounter(typeof(StoreClient));
    }

    /// <summary>
    /// Uses the default IAP policy and no detector, so gated operations run directly without a
    /// connection check.
    /// </summary>
    public StoreClient(IStoreActionProvider _actionProvider)
        : this(_actionProvider, new DefaultStoreIAPPolicy(), null)
    {
    }

    public void Destroy()
    {
        m_store.RemoveListener(this);
        m_store.Destroy();
        SW.AppStore.RemoveListener(this);
    }

    public void Deactivate()
    {
        // The no-op provider is named after the real one, so log output still shows which provider
        // it stands in for.
        m_noopActionProvider = new NOOPStoreActionProvider("NOOP: " + m_actionProvider.Name);
        m_active = false;
        m_store.Deactivate();
        SW.AppStore.RemoveListener(this);
    }

    public void Activate()
    {
        m_noopActionProvider = null;
        m_active = true;
        m_store.Activate();
        SW.AppStore.AddListener(this);
    }

    /// <summary>
    /// The policy can turn off IAP info requests entirely; in that case not even the "will request"
    /// action runs.
    /// </summary>
    public void EnableIAPs()
	{
        if (!m_active)
        {
            return;
        }

        if (!m_iapPolicy.EnableIAPInfoRequest)
        {
            return;
        }

        ActionProvider.GetWillRequestIAPInfo().Execute();
        if (m_connectionDetector != null)
        {
            m_connectionBasedAction = new ConnectorBasedDualAction(m_connectionDetector, StandardActionFactory.CreateDelegate(DoEnableIAPs), StandardActionFactory.CreateDelegate(HandleNoConnectionForIAPInfo));
            m_connectionBasedAction.Execute();
        }
        else
        {
            DoEnableIAPs();
        }
	}

    /// <summary>
    /// Needs only the active check; it goes straight to the store.
    /// </summary>
    public void ListenForIAPs()
    {
        if (!m_active)
        {
            return;
        }

        m_store.ListenForIAPs();
    }

	public void RestoreIAPs ()
	{
        if (!m_active)
        {
            return;
        }

        // Analytics and the prepare action run before the connection check, so they happen even
        // when restoring then fails for lack of a connection.
        U13Analytics.Instance.RestoreIAPS();
        ActionProvider.GetPrepareToRestoreIAPs().Execute();
        if (m_connectionDetector != null)
        {
            m_connectionBasedAction = new ConnectorBasedDualAction(m_connectionDetector, StandardActionFactory.CreateDelegate(DoRestoreIAPs), StandardActionFactory.CreateDelegate(HandleNoConnectionForIAPRestore));
            m_connectionBasedAction.Execute();
        }
        else
        {
            DoRestoreIAPs();
        }
	}

    public void UnlockItem(string _itemID)
    {
        if (!m_active)
        {
            return;
        }

        U13Analytics.Instance.UnlockItem(_itemID);
        // Unlock has no connection gating; the store handles it directly and reports back through
        // notify.
        ActionProvider.GetWillUnlock(_itemID).Execute();
        m_store.UnlockItem(_itemID);	
	}

	/// <summary>
	/// Checks run in order: product found, policy allows purchases, online mode, store allows the
	/// purchase, then the purchase itself. Each failed check runs its provider action and returns.
	/// Only the CanBuyIAP failure also dispatches UnlockNotAllowed to this client's listeners.
	/// </summary>
	public void BuyIAP (string _originalResourceID)
    {
        if (!m_active)
        {
            return;
        }

        // Translate from virtual ID into purchasable ID.
        string purchasableResourceID = ShopUtils.GetPurchasableItemID(_originalResourceID);

        Product product = GetProductFromResource(purchasableResourceID);
        SWLogger.Debug("BuyIAP('" + _originalResourceID + "'), inside: " + this);
        if (product == null)
        {
            ValleRia.Logging.Logger.Warning("The requested product is null. BuyItem() cannot proceed.");
            ActionProvider.GetNullIAPProduct(_originalResourceID).Execute();
			return;
		}

        U13Analytics.Instance.PurchaseIAP(purchasableResourceID);
        if (!m_iapPolicy.AllowPurchases)
        {
            var missingIAPRes = U13BrimenexHelper.Instance.GetResourceByIapProductID(product.ProductId);
            HandlePurchasesNotSupported(missingIAPRes.Name);
			return;
		}

        // This online-mode check happens even when a detector exists, so the purchase goes through
        // two connection checks.
        if (U13BrimenexHelper.Instance.ConnectionMode != Brimenex.ConnectionMode.AbstractConnectionMode.Mode.Online)
        {
            HandleNoConnectionForIAP(product.ProductId);
			return;
		}

        if (!m_store.CanBuyIAP(product))
        {
            UnlockNotAllowed unlockNotAllowed = new UnlockNotAllowed(U13BrimenexHelper.Instance.GetResourceByIapProductID(product.ProductId).Name);
            ActionProvider.GetUnlockNotAllowed(unlockNotAllowed).Execute();
            DispatchEvent(unlockNotAllowed);
            return;
        }

        // All good, proceed with purchase.
        ActionProvider.GetWillPurchaseIAP(product).Execute();

        string resID = U13BrimenexHelper.Instance.GetResourceByIapProductID(product.ProductId).Name;

        if (m_connectionDetector != null)
        {
            // Both branches are bound to this product, so a lost connection reports the failure
            // with its product ID.
            m_connectionBasedAction = new ConnectorBasedDualAction(m_connectionDetector, StandardActionFactory.CreateDelegate(DoBuyIAP, product), StandardActionFactory.CreateDelegate(HandleNoConnectionForIAP, product.ProductId));
            m_connectionBasedAction.Execute();
        }
        else
        {
            DoBuyIAP(product);
        }
    }

    [Obsolete("Use BuyIAP(originalResourceID) instead")]
    public void BuyIAP(Product _product)
    {
        // Purchases must go through the resource-ID overload, which maps virtual IDs to
        // purchasable ones.
        throw new NotImplementedException("Use BuyIAP(originalResourceID) instead");
    }

    /// <summary>
    /// Returns false without touching the store while inactive; otherwise returns the store's
    /// result. Up to two retry cycles are allowed unless told otherwise.
    /// </summary>
    public bool ShowRewardedAd (int _totalAds, string _placementID, string _reward, int _maxRetryCycles = 2)
    {
        if (!m_active)
        {
            return false;
        }

        return m_store.ShowRewardedAd(_totalAds, _placementID, _reward, _maxRetryCycles);
    }

    public bool ReplayRewardedAd ()
    {
        if (!m_active)
        {
            return false;
        }

        return m_store.ReplayRewardedAd();
    }

    public string RewardID {
		get { return m_store.RewardID; }
	}
	
	public int TotalAds {
		get { return m_store.TotalAds; }
	}
	
	public string PlacementID {
		get { return m_store.PlacementID; }
	}
	
	public int MaxRetryCycles {
		get { return m_store.MaxRetryCycles ; }
	}

    public bool IsCurrentlyRestoringPurchases
    {
        get { return m_store.IsCurrentlyRestoringPurchases; }
    }

    private IStoreActionProvider ActionProvider
    {
        // Every outcome handler reads actions through this property, so a deactivated client turns
        // them all into no-ops.
        get { return m_noopActionProvider != null ? m_noopActionProvider : m_actionProvider; }
    }

    protected Product GetProductFromResource(string _resourceID)
    {
        return U13IAPHelper.Instance.GetProductFromResourceID(_resourceID);
    }

    private void DoBuyIAP(Product _product)
    {
        m_store.BuyIAP(_product);
    }

    private void DoEnableIAPs()
    {
        // Checks again because this can also be reached through the connection-gated action rather
        // than directly from EnableIAPs.
        if (!m_active)
        {
            return;
        }

        m_store.EnableIAPs();
    }

    private void DoRestoreIAPs()
    {
        // The restore is passed in as a delegate, so the provider's action decides when the store
        // restore starts.
        ActionProvider.GetWillRestoreIAPs(new DelegateAction(m_store.RestoreIAPs)).Execute();
    }

    private void HandleNoConnectionForIAP(string _iapID)
    {
        ActionProvider.GetConnectionFailureForIAP().Execute();
    }

    private void HandlePurchasesNotSupported(string _iapID)
    {
        ActionProvider.GetCannotPurchaseIAPNotSupported(_iapID).Execute();
    }

    private void HandleNoConnectionForIAPInfo()
    {
        ActionProvider.GetConnectionFailureForIAPInfo().Execute();
    }

    private void HandleNoConnectionForIAPRestore()
    {
        ActionProvider.GetConnectionFailureForIAPRestore().Execute();
    }

    private void HandlePurchaseResult(PurchaseResult _event)
    {
        // Only Cancel, Defer and Restore lead to a provider action; any other result runs none.
        switch (_event.Result)
        {
            case PurchaseResult.Purchase.Cancel:
                ActionProvider.GetPurchaseResultCancel(_event).Execute();
                break;
            case PurchaseResult.Purchase.Defer:
                ActionProvider.GetPurchaseResultDefer(_event).Execute();
                break;
            case PurchaseResult.Purchase.Restore:
                ActionProvider.GetPurchaseResultRestore(_event).Execute();
                break;
        }
    }

	public void notify (ValleRia.Events.Event _event)
	{
        // While inactive, events are dropped entirely, including the re-dispatch at the end.
        if (!m_active)
        {
            return;            
        }

		SWLogger.Debug ("StoreClient("+this+") :notify(): " + _event);
        // Events are matched by their type string and then cast; an event whose type string does
        // not match its class would produce a null argument.
        if (_event.type == "IAPInfoReady")
        {
            ActionProvider.GetIAPInfoReady(_event as IAPInfoReady).Execute();
        }
        else if (_event.type == "IAPInfoNotReady")
        {
            ActionProvider.GetIAPInfoNotReady(_event as IAPInfoNotReady).Execute();
        }
        else if (_event.type == "IAPSuccess")
        {
            IAPSuccess iapSuccessEvent = _event as IAPSuccess;
            if (IsCurrentlyRestoringPurchases)
            {
                ActionProvider.GetIAPSuccessWhileRestoring(iapSuccessEvent);
            }
            else
            {
                // The provider action gets a ready-made action that dispatches
                // IAPSuccessfullyComplete from this client, so the provider decides when listeners
                // hear of it.
                ActionProvider.GetIAPSuccess(iapSuccessEvent, StandardActionFactory.CreateDispatchEvent(new IAPSuccessfullyComplete(iapSuccessEvent.ResourceID, iapSuccessEvent.ProductInfo), this)).Execute();
            }
        }
        else if (_event.type == "IAPFailure")
        {
            IAPFailure iapFailureEvent = _event as IAPFailure;
            if (IsCurrentlyRestoringPurchases)
            {
                ActionProvider.GetIAPFailureWhileRestoring(iapFailureEvent);
            }
            else
            {
                ActionProvider.GetIAPFailure(iapFailureEvent, StandardActionFactory.CreateDispatchEvent(new IAPFailedToComplete(iapFailureEvent.ResourceID), this)).Execute();
            }
        }
        else if (_event.type == "PurchaseResult")
        {
            HandlePurchaseResult(_event as PurchaseResult);
        }
        else if (_event.type == "IAPRestored")
        {
            ActionProvider.GetIAPRestored(_event as IAPRestored).Execute();
        }
        else if (_event.type == "IAPNotRestored")
        {
            ActionProvider.GetIAPNotRestored(_event as IAPNotRestored).Execute();
        }
        else if (_event.type == "AllIAPsRestored")
        {
            ActionProvider.GetAllIAPsRestored(_event as AllIAPsRestored).Execute();
        }
        else if (_event.type == "UnlockInProgress")
        {
            ActionProvider.GetUnlockInProgress(_event as UnlockInProgress).Execute();
        }
        else if (_event.type == "UnlockNotEnoughResources")
        {
            ActionProvider.GetUnlockNotEnoughResources(_event as UnlockNotEnoughResources).Execute();
        }
        else if (_event.type == "UnlockNotAllowed")
        {
            ActionProvider.GetUnlockNotAllowed(_event as UnlockNotAllowed).Execute();
        }
        else if (_event.type == "UnlockSuccess")
        {
            UnlockSuccess unlockSuccessEvent = _event as UnlockSuccess;
            // Analytics records the unlock before the provider's success action runs.
            U13Analytics.Instance.ItemUnlocked(unlockSuccessEvent.ResourceID);
            ActionProvider.GetUnlockSuccess(unlockSuccessEvent, StandardActionFactory.CreateDispatchEvent(new UnlockSuccessfullyComplete(unlockSuccessEvent.ResourceID), this)).Execute();
        }
        else if (_event.type == "UnlockFailure")
        {
			UnlockFailure unlockFailureEvent = _event as UnlockFailure;
            ActionProvider.GetUnlockFailure(unlockFailureEvent, StandardActionFactory.CreateDispatchEvent(new UnlockFailedToComplete(unlockFailureEvent.ResourceID), this)).Execute();
		}
        else if (_event.type == "PointlessPurchase")
        {
            ActionProvider.GetPurchasePointless(_event as PointlessPurchase).Execute();
		}
        else if (_event.type == "RewardedAdsSuccess") {
		}

		// Every event that passes the active check reaches this client's listeners, including
		// unmatched types, after the provider action for its type.
		DispatchEvent(_event);
	}


    public override string ToString()
    {
        // The instance counter tells StoreClient instances apart in the debug log lines.
        return string.Format("[StoreClient: Counter={0}]", m_counter);
    }
}
