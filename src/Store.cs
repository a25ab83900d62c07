/*
 * Store runs in-app purchases, coin unlocks and rewarded-ad series behind one event dispatcher.
 * Public calls start a purchase, unlock or ad series. Results arrive later through notify, which
 * routes events from the app store, the ad player and the Luminus dispatch proxy by their type
 * string. It re-dispatches them as shop events such as IAPSuccess, UnlockFailure or
 * RewardedAdsSuccess. The constructor subscribes to the proxy, so Destroy must be called to
 * unsubscribe.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Brimenex.Content.Core;
using Brimenex.Core;
using Brimenex.State;
using Brimenex.Transactions;
using Brimenex.Events;
using ValleRia.AppStores;
using ValleRia.AppStores.Events;
using ValleRia.Events;
using ValleRia.Application;
using ValleRia.Localization;
using ValleRia.Core;
using ValleRia.Utils;
using Event = ValleRia.Events.Event;
using Logger = ValleRia.Logging.Logger;
using UnityEngine;

public class Store : EventDispatcher, IStore, IEventReceiver
{
    /// <summary>
    /// Holds the current ad series; each ShowRewardedAd replaces it. It is null before the first
    /// call and after Destroy, and the ad-related properties read it directly.
    /// </summary>
    private RewardedAdPlayer m_adPlayer;
    /// <summary>
    /// Copy of the products from the last non-empty ProductInformation; GetProduct searches it to
    /// attach product data to IAPSuccess.
    /// </summary>
    private IList<Product> m_products;
    /// <summary>
    /// Gates the public entry points and HandlePurchaseResult only; product info, transaction
    /// results and forwarded events are still handled while inactive.
    /// </summary>
    private bool m_active;
    /// <summary>
    /// Its value is printed by ToString and the success log, which tells Store instances apart.
    /// </summary>
    private InstanceCounter m_counter;

    public Store()
    {
        ListenForCompleteTransaction();
        m_products = new List<Product>();
        m_active = true;
        m_counter = new InstanceCounter(typeof(Store));
    }

    public void Destroy()
    {
        // Undoes both subscriptions: the proxy one made in the constructor and the app-store one
        // made by ListenForIAPs.
        StopListeningForCompleteTransaction();
        SW.AppStore.RemoveListener(this);
        if (m_adPlayer != null)
        {
            m_adPlayer.RemoveListener(this);
            m_adPlayer.Destroy();
            m_adPlayer = null;
        }
    }

    public void Deactivate()
    {
        // Deactivating does not unsubscribe, so events still reach notify.
        m_active = false;
    }

    public void Activate()
    {
        m_active = true;
    }

    public void EnableIAPs()
    {
        if (!m_active) return;

        // The store registers with the app store before the info request is sent, so the
        // ProductInformation reply reaches notify.
        ListenForIAPs();
        SW.Logger.Info("Will now attempt to load IAP product information");
        U13IAPHelper.Instance.RequestIAPInfo();
    }

    /**
     *	From the docs: No API calls from other AppStore delegates can be made while the completion listener is processing..
     */
    public void ListenForIAPs()
    {
        if (!m_active) return;

        SW.AppStore.AddListener(this);
    }

    public void RestoreIAPs()
    {
        if (!m_active) return;

        SW.AppStore.RestorePurchases();
    }

    public void UnlockItem(string _itemID)
    {
        if (!m_active) return;

        bool featureUnlocked = U13BrimenexHelper.Instance.IsFeatureUnlocked(_itemID);
        if (!featureUnlocked)
        {
            int coins = U13BrimenexHelper.Instance.GetPlayerCoins();
            int creditRequirement = U13BrimenexHelper.Instance.GetUnlockCost(_itemID);
            // Equal amounts are enough: 50 coins cover a cost of 50.
            bool hasEnoughCoins = coins >= creditRequirement;

            // The resource HAS NOT been unlocked.
            if (hasEnoughCoins)
            {
                // We must hold back on dispatching a success event
                // until it has actually succeeded.
                DispatchEvent(new UnlockInProgress(_itemID));
                // Only UnlockInProgress is dispatched here; the outcome comes later as a
                // TransactionComplete with rule "buy", which becomes UnlockSuccess or
                // UnlockFailure.
                U13BrimenexHelper.Instance.UnlockResource(_itemID);
            }
            else
            {
                // With 30 coins and a cost of 50, the event reports 20 missing "coins".
                int missingCoins = creditRequirement - coins;
                var missingResources = new BasicState();
                missingResources.AddResourceCount("coins", missingCoins);
                DispatchEvent(new UnlockNotEnoughResources(_itemID, missingResources));
            }
        }
        else
        {
            // An already unlocked item is refused without checking coins.
            DispatchEvent(new UnlockNotAllowed(_itemID));
        }
    }

    public bool CanBuyIAP(Product _product)
    {
        if (_product == null)
        {
            return false;
        }

        // Maps the store product back to a game resource; an unknown product ID makes the product
        // unbuyable.
        var gameResource = U13BrimenexHelper.Instance.GetResourceByIapProductID(_product.ProductId);   

        if (gameResource == null)
        {
            return false;
        }

        return !U13BrimenexHelper.Instance.IsFeatureUnlocked(gameResource.Name);
    }

    public void BuyIAP(Product _product)
    {
        if (!m_active) return;

        var resource = U13BrimenexHelper.Instance.GetResourceByIapProductID(_product.ProductId);
        // itemId is null when no resource matches, and that null goes into the refusal or failure
        // event.
        string itemId = resource != null ? resource.Name : null;

        // Safety checks, The resource has been unlocked? Do not allow - we should not get to this screen!
        if (!CanBuyIAP(_product))
        {
            DispatchEvent(new UnlockNotAllowed(itemId));
            return;
        }

        SWLogger.Debug("BuyIAP('" + _product.ProductId + "'), inside: " + this);
        try
        {
            // The outcome arrives later as a PurchaseResult through notify, not from this call.
            SW.AppStore.Buy(_product, Luminus.Instance.UserToken);
        }
        catch (Exception e)
        {
            if (SW.AppHelper.DeveloperMode)
            {
                PanelFactory.CreateInfoPanel("Dev message: Unknown error occurred, see the console log:\n" + e.Message);
            }
            SW.Logger.Error("EXCEPTION: " + e.Message + "\n" + e.StackTrace);
            // A thrown exception becomes an IAPFailure whose only error is the exception message,
            // with no rule result.
            DispatchEvent(new IAPFailure(itemId, new List<string> { e.Message }, null));
        }
    }
    
    public bool ShowRewardedAd(int _totalAds, string _placementID, string _reward, int _maxRetryCycles = 2)
    {
        if (!m_active) return false;

        // Clear previous set of AdPlayers.
        if (m_adPlayer != null)
        {
            // The old player is unsubscribed before it is destroyed, so its events no longer reach
            // this store.
            m_adPlayer.RemoveListener(this);
            m_adPlayer.Destroy();
        }

        // Set the number of ads to show based on device.
        // Currently we are showing only 1 ad on WP until the ad network incorporates multiple ads.
        int _actualAds = _totalAds;
        if (SW.PlatformIsWindowsPhone)
        {
            _actualAds = 1;
        }

        // Create the new adplayer.
        m_adPlayer = new RewardedAdPlayer(_actualAds, _placementID, _reward, _maxRetryCycles);
        m_adPlayer.AddListener(this);

        // Show ads.
        return DoShowRewardedAd();
    }

    public bool ReplayRewardedAd()
    {
        if (!m_active) return false;

        if(m_adPlayer == null)
        {
            // A replay reuses the existing player with its ad count, placement, reward and retry
            // settings.
            Logger.Error("Cannot replay rewarded ads. The AdPlayer hasn't been created yet. Call ShowRewardedAd() first.");
            return false;
        }

        return DoShowRewardedAd();
    }

    public string RewardID
    {
        // This property and the three after it read m_adPlayer, so they need a prior
        // ShowRewardedAd and must not be read after Destroy.
        get { return m_adPlayer.RewardID; }
    }

    public int TotalAds
    {
        get { return m_adPlayer.TotalAds; }
    }

    public string PlacementID
    {
        get { return m_adPlayer.PlacementID; }
    }

    public int MaxRetryCycles
    {
        get { return m_adPlayer.MaxRetryCycles; }
    }

    public bool IsCurrentlyRestoringPurchases
    {
        get { return U13IAPHelper.Instance.IsCurrentlyRestoringPurchases;}
    }

    // PRIVATE ---------------------------

    private bool DoShowRewardedAd()
    {
        // Returning false leaves the player in place, so ReplayRewardedAd can try again with the
        // same settings.
        if (!m_adPlayer.HasEnoughAds) return false;
        m_adPlayer.StartShowing();
        return true;
    }

    private void ListenForCompleteTransaction()
    {
        LuminusDispatchProxy.Instance.AddListener(this);
    }

    private void StopListeningForCompleteTransaction()
    {
        LuminusDispatchProxy.Instance.RemoveListener(this);
    }

    private void HandleProductInfoEvent(ProductInformation _event)
    {
        if (_event.Products.Count == 0)
        {
            // An empty product list keeps the previous cache and reports that product info is not
            // ready.
            DispatchEvent(new IAPInfoNotReady());
        }
        else
        {
            m_products = new List<Product>(_event.Products);
            DispatchEvent(new IAPInfoReady(_event.Products));
        }
    }

    private void HandlePurchaseResult(PurchaseResult _event)
    {
        // An inactive store drops purchase results of every kind, including failures.
        if (!m_active) return;

        SW.Logger.Debug("Store PurchaseResult, product=" + _event.Product + ", result=" + _event.Result);
        switch (_event.Result)
        {
            case PurchaseResult.Purchase.Success:
                // U13IAPHelper's own Store delivers each paid purchase; one listening to the app store too would run buy_iap twice.
                if (!SW.AppStore.HasListener(this))
                    HandleSuccessfulIAP(_event.Product);
                break;
            case PurchaseResult.Purchase.Fail:
                HandleFailedIAP(_event.Product, _event.Errors);
                break;
            case PurchaseResult.Purchase.Cancel:
                // Cancelled and deferred purchases are forwarded unchanged to this store's
                // listeners.
                DispatchEvent(_event);
                break;
            case PurchaseResult.Purchase.Defer:
                DispatchEvent(_event);
                break;
            case PurchaseResult.Purchase.Restore:
                // The user restored the transactions, explicitly nothing to do, we don't handle the transaction via Luminus
                // but we dispatch further the event for bookkeeping.
                DispatchEvent(_event);
                break;
            default:
                break;
        }
    }

    private void HandleSuccessfulIAP(Product _product)
    {
        // Launch the rule.
        U13BrimenexHelper.Instance.ExecuteBuyIAPRule(_product.ProductId, _product.Receipt, _product.Price, string.Empty, _product.CurrencyCode);
    }

    private void HandleFailedIAP(Product _product, IList<StoreError> _errors, RuleExecutionResult _ruleResult = null)
    {
        // Also launch the event on failure.
        IEnumerable<string> errors = _errors.Select((err) => { return err.ToString(); });
        // The errors are joined into one log line, for example "a, b".
        SW.Logger.Error("Store::HandleFailedIAP() PurchaseResult.Purchase.Fail, errors=" + string.Join(", ", errors.ToArray()));

        string itemId = U13BrimenexHelper.Instance.GetResourceByIapProductID(_product.ProductId).Name;
        DispatchEvent(new IAPFailure(itemId, _errors, _ruleResult));
    }

    private void HandleTransactionComplete(TransactionComplete _event)
    {
        string ruleName = _event.Results.TransactionParams.rule;
        List<string> tierList = _event.Results.TransactionParams.resourceList;
        // A resourceList of ["hat"] gives "hat"; a null or empty list gives "".
        string itemID = (tierList != null && tierList.Count > 0) ? tierList[0] : string.Empty;
        if (_event.Success)
        {
            HandleTransactionSuccess(itemID, ruleName);
        }
        else
        {
            HandleTransactionFailure(itemID, ruleName, _event.Results.Result);
        }
    }

    private void HandleTransactionSuccess(string _itemID, string _rule)
    {
        // Routing is by rule name: "buy_iap", "buy" and "rewarded_ad" are handled, and any other
        // rule is ignored.
        if (_rule == "buy_iap")
        {
            SWLogger.Info("Store::HandleTransactionSuccess, store=" + m_counter);
            // GetProduct returns null when product info was never loaded, so IAPSuccess can carry
            // a null product.
            DispatchEvent(new IAPSuccess(_itemID, GetProduct(_itemID)));
        }
        else if (_rule == "buy")
        {
            DispatchEvent(new UnlockSuccess(_itemID));
        }
        else if (_rule == "rewarded_ad" && m_adPlayer != null)
        {
            DispatchEvent(new RewardedAdsSuccess(m_adPlayer.ShownAds, m_adPlayer.RewardID));
        }
    }

    private void HandleTransactionFailure(string _itemID, string _rule, RuleExecutionResult _result)
    {
        if (_rule == "buy_iap")
        {
            // The error list holds one entry, the rule result's status text.
            List<string> errors = new List<string> { _result.status.ToString() };
            DispatchEvent(new IAPFailure(_itemID, errors, _result));
        }
        else if (_rule == "buy")
        {
            DispatchEvent(new UnlockFailure(_itemID, _result));
        }
        else if (_rule == "rewarded_ad" && m_adPlayer != null)
        {
            DispatchEvent(new RewardedAdsFailure(m_adPlayer.ShownAds, m_adPlayer.TotalAds, m_adPlayer.RewardID));
        }
    }

    private Product GetProduct(string _itemID)
    {
        FriendlyGameResource resource = new FriendlyGameResource(Luminus.Instance.GetResource(_itemID));
        foreach (Product product in m_products)
        {
            // Products are matched by the resource's IAP ID against the cached product IDs.
            if (resource.IAPID == product.ProductId)
            {
                return product;
            }
        }
        // Null when no cached product matches or the cache is empty.
        return null;
    }

    public void notify(Event _event)
    {
        Logger.Info("Store::notify(): " + _event + ", IN: " + this);

        // Events are routed by type string; unlisted types are ignored.
        if (_event.type == "ProductInformation")
        {
            HandleProductInfoEvent((ProductInformation)_event);
        }
        else if (_event.type == "PurchaseResult")
        {
            HandlePurchaseResult(_event as PurchaseResult);
        }
        else if (_event.type == "UserStateChange")
        {
            // User state changes and the ad player's completion events are forwarded to listeners
            // unchanged.
            DispatchEvent(_event);
        }
        else if (_event.type == "TransactionComplete")
        {
            HandleTransactionComplete(_event as TransactionComplete);
        }
        else if (_event.type == "RewardedAdsFailedToComplete")
        {
            DispatchEvent(_event);
        }
        else if (_event.type == "RewardedAdsShownCompletely")
        {
            DispatchEvent(_event);
        }
    }

    public override string ToString()
    {
        return string.Format("[Store: Counter={0}]", m_counter);
    }
}
