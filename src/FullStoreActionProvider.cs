/*
 * Builds the UI and analytics actions that the store flow runs in response to store events. Each
 * Get method returns an IAction, usually a SequentialCompositeAction that hides the loading
 * indicator, reports to U13Analytics, shows an info or progress panel and, for some events,
 * re-dispatches the event. Setup must run before any method that uses GetDispatch, because the
 * dispatcher field is only assigned there. GetIAPFailure and GetIAPFailureMessage both call
 * GetIAPFailureType, so the panel text and the analytics failure type come from the same
 * classification. Most methods are virtual, and the subclasses in this document override single
 * steps with NullAction or shorter sequences.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brimenex.Content.Core;
using Brimenex.Transactions;
using ValleRia.Actions;
using ValleRia.AppStores;
using ValleRia.AppStores.Events;
using ValleRia.Core;
using ValleRia.Events;
using ValleRia.Localization;
using ValleRia.Logging;
using ValleRia.Utils;
using ValleRia.Utils.String;
using Debug = System.Diagnostics.Debug;

public class FullStoreActionProvider : IStoreActionProvider {
    /// <summary>
    /// Created per instance with the interface type and read only by ToString.
    /// </summary>
    private InstanceCounter m_counter;
    /// <summary>
    /// Null until Setup assigns it. GetDispatch passes along whatever value it holds when the
    /// action is built.
    /// </summary>
    protected IEventDispatcher m_dispatcher;
    private string m_name;

    /// <summary>
    /// The name defaults to empty and is only reported through Name and ToString.
    /// </summary>
    public FullStoreActionProvider(string _name = "") {
        m_name = _name;
        m_counter = new InstanceCounter(typeof (IStoreActionProvider));
    }

    #region IStoreActionProvider implementation

    /// <summary>
    /// Stores the dispatcher for every later GetDispatch call. Calling Setup again affects only
    /// actions built afterwards.
    /// </summary>
    public void Setup(IEventDispatcher _dispatcher) {
        m_dispatcher = _dispatcher;
    }

    public string Name { get { return m_name; } }

    /// <summary>
    /// Shows the indicator that the matching result handlers (info ready or not ready, success,
    /// failure) hide as their first step.
    /// </summary>
    public virtual IAction GetWillRequestIAPInfo() {
        return new ShowLoadingIndicator();
    }

    public virtual IAction GetWillPurchaseIAP(Product _product) {
        return new ShowLoadingIndicator();
    }

    /// <summary>
    /// Hides the indicator before forwarding the event through the dispatcher, so the dispatch is
    /// the later step in the sequence.
    /// </summary>
    public virtual IAction GetIAPInfoReady(IAPInfoReady _event) {
        return new SequentialCompositeAction(ActionFactory.GetHideLoadingIndicator(), GetDispatch(_event));
    }

    public virtual IAction GetIAPInfoNotReady(IAPInfoNotReady _event) {
        return new SequentialCompositeAction(ActionFactory.GetHideLoadingIndicator(), GetDispatch(_event));
    }

    /// <summary>
    /// Picks the message key from the original item's consumable trait. The sequence then hides the
    /// indicator, logs the purchase, dispatches UpdateAllElements and shows the panel.
    /// _onConfirmationClosed runs only from the panel callback and is skipped when null.
    /// </summary>
    public virtual IAction GetIAPSuccess(IAPSuccess _event, IAction _onConfirmationClosed = null) {
        // ResourceID is mapped to the original item ID first, the same mapping GetOriginalItemName
        // uses for the panel text.
        FriendlyGameResource resource = ShopUtils.GetResource(ShopUtils.GetOriginalItemID(_event.ResourceID));
        string message = resource.HasTrait(Brimenex.Content.Core.ContextConsts.kTraitConsumable) ? "msgItemPurchasedConsumable" : "msgItemPurchased";

        return new SequentialCompositeAction(ActionFactory.GetHideLoadingIndicator(),
            // Log analytics stuff
            new DelegateAction(() => {
                // Analytics get the unmapped ResourceID, unlike the panel text.
                U13Analytics.Instance.IAPPurchased(_event.ResourceID, _event.ProductInfo, string.Empty, false);
            }),

            // Send these events to trigger on the spot updates on the user's resources
            GetDispatch(new NamedEvent("UpdateAllElements")),

            // Show info panel
            new ShowInfoPanel(message.TranslatedFormatted(GetOriginalItemName(_event.ResourceID)), _ev => {
                if (_onConfirmationClosed != null) {
                    _onConfirmationClosed.Execute();
                }
            }));
    }

    /// <summary>
    /// Creates the panel through PanelFactory inside a DelegateAction, so the panel appears only
    /// when the action executes. The product name comes from the ID as given, with no ShopUtils
    /// mapping.
    /// </summary>
    public virtual IAction GetNullIAPProduct(string _originalResourceID, IAction _onNotificationClosed = null) {
        return new DelegateAction(() => {
            PanelFactory.CreateInfoPanel("msgLuminusServerUnavailable".TranslatedFormatted(StoreUtils.GetProductName(_originalResourceID)), _ev => {
                if (_onNotificationClosed != null) {
                    _onNotificationClosed.Execute();
                }
            });
        });
    }

    /// <summary>
    /// Logs the raw error list, classifies the failure and builds the message. The returned
    /// sequence hides the indicator, reports the failure, shows the panel and lists the dispatch of
    /// the event last.
    /// </summary>
    public virtual IAction GetIAPFailure(IAPFailure _event, IAction _onConfirmationClosed = null) {
        var errors = _event.Errors;
        SWLogger.Warning(this + " PurchaseResult.Purchase.Fail, errors=" +
                       string.Join(", ", errors.ToArray()));

        // The classification and the message are computed when the action is built, not when it
        // runs.
        IAPFailure.FailureType failureType = GetIAPFailureType(_event);
        string message = GetIAPFailureMessage(_event);
        // Stays "not_available" when the event has no rule result;
        // GetCannotPurchaseIAPNotSupported reports the same status string.
        string statusStr = "not_available";
        if (_event.RuleResult != null) {
            statusStr = _event.RuleResult.status.ToString();
        }
        Logger.Info("statusStr=" + statusStr);

        return new SequentialCompositeAction(new HideLoadingIndicator(),
            new DelegateAction(() => {
                U13Analytics.Instance.TransactionFailure(_event.ResourceID, statusStr, failureType.ToString());
            }),
        new ShowInfoPanel(message, ev => {
            if (_onConfirmationClosed != null) {
                _onConfirmationClosed.Execute();
            }
        }),
        GetDispatch(_event));
    }

    /// <summary>
    /// Uses the builder form. The errors list is cast to the non-generic IEnumerable for
    /// StringUtils.Join and joined with commas.
    /// </summary>
    public virtual IAction GetPurchaseResultCancel(PurchaseResult _event) {
        return new SeqBuilder().Add(new HideLoadingIndicator()).Add(() => {
            U13Analytics.Instance.TransactionCancelled(StoreUtils.GetProductName(_event.Product), StringUtils.Join((IEnumerable) _event.Errors, ","), _event.Result.ToString());
        }).Create();
    }

    /// <summary>
    /// Shows only a panel; the loading indicator is left as it is.
    /// </summary>
    public virtual IAction GetPurchaseResultDefer(PurchaseResult _event) {
        return new ShowInfoPanel(Localizer.GetText(String.Format("msgItemPurchaseDeferred", _event.Product.ProductId)));
    }

    /// <summary>
    /// Only SuccessType.Fail adds the restore error panel. Any other value just hides the
    /// indicator.
    /// </summary>
    public virtual IAction GetPurchaseResultRestore(PurchaseResult _event) {
        if (_event.Success == PurchaseResult.SuccessType.Fail) {
            return new SequentialCompositeAction(ActionFactory.GetHideLoadingIndicator(),
                new ShowInfoPanel(Localizer.GetText("msgIAPRestoringError")));
        }
        return ActionFactory.GetHideLoadingIndicator();
    }

    public virtual IAction GetPrepareToRestoreIAPs() {
        return new ShowLoadingIndicator();
    }

    /// <summary>
    /// Order: hide the indicator, run the caller's _onReady, then open the "iap_restore" progress
    /// panel that GetIAPRestored and GetIAPNotRestored later update.
    /// </summary>
    public virtual IAction GetWillRestoreIAPs(IAction _onReady) {
        return new SequentialCompositeAction(new HideLoadingIndicator(), _onReady, new ShowProgressPanel("msgIAPRestoreHeader".Translated(), "iap_restore"));
    }

    /// <summary>
    /// Per-item results during a restore produce no action here; progress is reported through
    /// GetIAPRestored and GetIAPNotRestored instead.
    /// </summary>
    public virtual IAction GetIAPSuccessWhileRestoring(IAPSuccess _event) {
        return new NullAction();
    }

    public virtual IAction GetIAPFailureWhileRestoring(IAPFailure _event) {
        return new NullAction();
    }

    /// <summary>
    /// Not virtual. Passes the event's Progress unchanged, with a message that
    /// GetFullRestoreMessage prefixes with the header line.
    /// </summary>
    public IAction GetIAPRestored(IAPRestored _event) {
        SWLogger.Info("IAPRestored progress: " + _event.Progress);
        return ActionFactory.GetUpdateProgressPanel(GetFullRestoreMessage("msgIAPRestoreUpdateSuccess".TranslatedFormatted(StoreUtils.GetProductName(_event.LastProduct))), _event.Progress);
    }

    public IAction GetIAPNotRestored(IAPNotRestored _event) {
        return ActionFactory.GetUpdateProgressPanel(GetFullRestoreMessage("msgIAPRestoreUpdateFailure".TranslatedFormatted(StoreUtils.GetProductName(_event.LastProduct))), _event.Progress);
    }

    /// <summary>
    /// Example: 0 restored and 0 failed gives the nothing-found message, while 2 restored and 1
    /// failed formats the complete message with 2 and 1. The progress panel closes before the
    /// summary panel is shown.
    /// </summary>
    public IAction GetAllIAPsRestored(AllIAPsRestored _event) {
        string message;
        if (_event.RestoredProducts.Count + _event.FailedProducts.Count == 0) {
            message = "msgIAPRestoreNothingFound".Translated();
        }
        else {
            message = "msgIAPRestoreComplete".TranslatedFormatted(_event.RestoredProducts.Count, _event.FailedProducts.Count);
        }

        return new SequentialCompositeAction(ActionFactory.GetCloseProgressPanel(), ActionFactory.GetShowInfoPanel(message, null));
    }
    
    /// <summary>
    /// The unlock result handlers hide this indicator, but GetUnlockInProgress leaves it visible.
    /// </summary>
    public virtual IAction GetWillUnlock(string _resourceID) {
        return new ShowLoadingIndicator();
    }

    public virtual IAction GetUnlockInProgress(UnlockInProgress _event) {
        return new NullAction();
    }

    /// <summary>
    /// Reads only the "coins" count. For 30 missing coins, the format gets "30" and the original
    /// item name as its two arguments.
    /// </summary>
    public virtual IAction GetUnlockNotEnoughResources(UnlockNotEnoughResources _event) {
        int missingCoins = _event.MissingResources.GetResourceCount("coins");
        string message = string.Format("msgNotEnoughCoins".Translated(), missingCoins.ToString(), GetOriginalItemName(_event.ResourceID));
        return new SequentialCompositeAction(new HideLoadingIndicator(), new ShowInfoPanel(message));
    }

    public virtual IAction GetUnlockNotAllowed(UnlockNotAllowed _event) {
        return new SequentialCompositeAction(new HideLoadingIndicator(), new ShowInfoPanel("msgItemAlreadyUnlocked".TranslatedFormatted(GetOriginalItemName(_event.ResourceID))));
    }

    /// <summary>
    /// The panel is created with no close callback, so _onConfirmationClosed runs as the next
    /// sequence step rather than after the panel closes. The item name comes from
    /// U13BrimenexHelper, not GetOriginalItemName.
    /// </summary>
    public virtual IAction GetUnlockSuccess(UnlockSuccess _event, IAction _onConfirmationClosed = null) {
        return new SequentialCompositeAction(
            ActionFactory.GetHideLoadingIndicator(),
            // Show info panel
            new DelegateAction(() => {
                PanelFactory.CreateInfoPanel("msgItemUnlocked".TranslatedFormatted(U13BrimenexHelper.Instance.GetResourceTranslation(_event.ResourceID)));
            }),
            _onConfirmationClosed
        );
    }

    /// <summary>
    /// Always starts with hiding the indicator. Only the FAIL and NOT_RESOLVED statuses add
    /// analytics and a panel, so any other status returns just the hide step.
    /// </summary>
    public virtual IAction GetUnlockFailure(UnlockFailure _event, IAction _onConfirmationClosed = null) {
        string itemID = GetOriginalItemName(_event.ResourceID);
        var status = _event.RuleResult.status;
        SequentialCompositeAction action = new SequentialCompositeAction(ActionFactory.GetHideLoadingIndicator());
        if (status == Brimenex.Servercomm.ServerResponseStatus.FAIL || status == Brimenex.Servercomm.ServerResponseStatus.NOT_RESOLVED) {
            // Analytics
            string message = "msgItemUnlockError";
            string failureReason = "generic_reason";
            bool meetsRequirements = true;
            // The requirements check is best effort: any exception keeps the generic message and
            // reason and only logs a warning.
            try {
                // Checks the user state against the resource's virtual requirements. A failed
                // check switches the message key and the analytics reason together.
                RuleExecutionResult hasEnoughResourcesResult = 
                    Brimenex.Offline.Transactions.RuleUtils.HasEnoughResources(Brimenex.Core.Luminus.Instance.UserStateMgr, 
                        new FriendlyGameResource(Brimenex.Core.Luminus.Instance.GetResource(_event.ResourceID)).VirtualRequirements);
                meetsRequirements = hasEnoughResourcesResult.success;
                if (!meetsRequirements) {
                    message = "msgItemUnlockErrorRequirements";
                    failureReason = "requirements_not_met";
                }
            }
            catch (Exception) {
                Logger.Warning("Harmless exception when trying to check if user meets requirements for unlocking " + _event.ResourceID);
            }
            // itemID already holds the original item's display name, and that name is what
            // analytics receive.
            action.Add(new DelegateAction(() => {
                U13Analytics.Instance.TransactionFailure(itemID, status.ToString(), failureReason);
            }));
            action.Add(new ShowInfoPanel(message.TranslatedFormatted(GetOriginalItemName(_event.ResourceID)), ev => {
                if (_onConfirmationClosed != null) {
                    _onConfirmationClosed.Execute();
                }
            }));
        }
        return action;
    }

    /// <summary>
    /// The event's ReasonMsg is itself the format string, with the original item name as its only
    /// argument.
    /// </summary>
    public virtual IAction GetPurchasePointless(PointlessPurchase _event) {
        return new SequentialCompositeAction(new HideLoadingIndicator(), new ShowInfoPanel(
            string.Format(_event.ReasonMsg, GetOriginalItemName(_event.ResourceID))));
    }

    public virtual IAction GetRewardedAdsViewSuccessCustom(RewardedAdsSuccess _event) {
        return new NullAction();
    }

    public virtual IAction GetRewardedAdsViewFailure(RewardedAdsFailure _event) {
        return new ShowInfoPanel("msgVideoAdWatchedFailure".Translated());
    }

    /// <summary>
    /// The three connection failure hooks share GetConnectionFailure, so overriding one leaves the
    /// other two unchanged.
    /// </summary>
    public virtual IAction GetConnectionFailureForIAPInfo() {
        return GetConnectionFailure();
    }

    public virtual IAction GetConnectionFailureForIAP() {
        return GetConnectionFailure();
    }

    public virtual IAction GetConnectionFailureForIAPRestore() {
        return GetConnectionFailure();
    }

    /// <summary>
    /// Sequence: report analytics, wait 0.05, hide the indicator, show the panel. The name comes
    /// from GetItemOrOfferName, which maps to the purchasable item ID rather than the original one.
    /// </summary>
    public virtual IAction GetCannotPurchaseIAPNotSupported(string _iapID) {
        string message = string.Format("msgItemPurchaseErrorNotSupported".Translated(), GetItemOrOfferName(_iapID));
        return new SequentialCompositeAction(
            new DelegateAction(() => {
                U13Analytics.Instance.TransactionFailure(_iapID, "not_available", "iaps_not_supported");
            }),
            new Delay(0.05),
            ActionFactory.GetHideLoadingIndicator(),
            new ShowInfoPanel(message));
    }

    #endregion

    protected virtual IAction GetNotEnoughResourcesAction(string _referrer) {
        return new ShowInfoPanel("msgNotEnoughCoins".Translated());
    }

    /// <summary>
    /// The dispatcher is read when this is called, so Setup has to run first.
    /// </summary>
    protected IAction GetDispatch(Event _event) {
        return StandardActionFactory.CreateDispatchEvent(_event, m_dispatcher);
    }

    /// <summary>
    /// Waits 0.05 before hiding the indicator and showing the server-unavailable panel.
    /// </summary>
    protected virtual IAction GetConnectionFailure() {
        return new SequentialCompositeAction(new Delay(0.05), ActionFactory.GetHideLoadingIndicator(), new ShowInfoPanel("msgLuminusServerUnavailable".Translated()));
    }

    /// <summary>
    /// Calls GetIAPFailureType itself, so an override of the type check changes both the message
    /// and the analytics value. Only the default case lists the errors, deduplicated and
    /// comma-joined: ["A","A","B"] becomes "A, B".
    /// </summary>
    protected virtual string GetIAPFailureMessage(IAPFailure _event) {
        IAPFailure.FailureType failureType = GetIAPFailureType(_event);
        var errors = _event.Errors;
        List<string> uniqueErrors = errors.Distinct().ToList(); // To remove duplicates
        string itemName = GetOriginalItemName(_event.ResourceID);
        switch (failureType) {
            case IAPFailure.FailureType.NotSupportedOffline:
                return "msgItemPurchaseErrorNotSupported".TranslatedFormatted(itemName);
            case IAPFailure.FailureType.PurchaseAborted:
                return "msgItemPurchaseAborted".TranslatedFormatted(itemName);
            case IAPFailure.FailureType.PurchasesNotAvailable:
                return "msgPurchasesUnavailable".Translated();
            default:
                return "msgItemPurchaseError".TranslatedFormatted(itemName, string.Join(", ", uniqueErrors.ToArray()));
        }
    }

    /// <summary>
    /// Checks run in order and the first match wins, so PurchasesNotAvailable beats
    /// NotSupportedOffline. UnknownError maps to PurchaseAborted only when
    /// SW.PlatformIsWindowsPhone is true. Everything else, including an empty list, is
    /// GenericError.
    /// </summary>
    protected virtual IAPFailure.FailureType GetIAPFailureType(IAPFailure _event) {
        var errors = _event.Errors;
        List<string> uniqueErrors = errors.Distinct().ToList(); // To remove duplicates
        if (uniqueErrors.Contains(StoreError.PurchasesNotAvailable.ToString())) {
            return IAPFailure.FailureType.PurchasesNotAvailable;
        }
        // Searching the full list or the deduplicated one gives the same answer for Contains.
        if (errors.Contains(Brimenex.Servercomm.ServerResponseStatus.NOT_SUPPORTED_OFFLINE.ToString())) {
            return IAPFailure.FailureType.NotSupportedOffline;
        }
        if (SW.PlatformIsWindowsPhone) {
            if (uniqueErrors.Contains(StoreError.UnknownError.ToString())) {
                return IAPFailure.FailureType.PurchaseAborted;
            }
        }
        return IAPFailure.FailureType.GenericError;
    }

    /// <summary>
    /// Both name helpers resolve through StoreUtils.GetProductName and differ only in which
    /// ShopUtils ID mapping runs first.
    /// </summary>
    protected string GetItemOrOfferName(string _resourceID) {
        string purchasableItemID = ShopUtils.GetPurchasableItemID(_resourceID);
        return StoreUtils.GetProductName(purchasableItemID);
    }

    protected string GetOriginalItemName(string _resourceID) {
        string originalItemID = ShopUtils.GetOriginalItemID(_resourceID);
        return StoreUtils.GetProductName(originalItemID);
    }

    /// <summary>
    /// Puts the translated restore header and a newline above each per-product progress line.
    /// </summary>
    private string GetFullRestoreMessage(string _msg) {
        return Localizer.GetText("msgIAPRestoreHeader") + "\n" + _msg;
    }

    public override string ToString() {
        return String.Format("[FullStoreActionProvider: Name={0}, Counter={1}]", Name, m_counter);
    }
}
