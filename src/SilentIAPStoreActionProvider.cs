/*
 * Provider that hides most IAP feedback: no loading indicator for info requests, and no panel for
 * info connection failures, purchase failures or restore results. A purchase success only reports
 * analytics.
 */
using ValleRia.Actions;
using ValleRia.AppStores.Events;
using ValleRia.Localization;

public class SilentIAPStoreActionProvider : FullStoreActionProvider {
    public SilentIAPStoreActionProvider(string _name = "")
        : base(_name) {
    }

    public override IAction GetWillRequestIAPInfo() {
        return new NullAction();
    }

    public override IAction GetConnectionFailureForIAPInfo() {
        return new NullAction();
    }

    public override IAction GetIAPSuccess(IAPSuccess _event, IAction _onConfirmationClosed = null) {
        return new DelegateAction(() => {
            // Analytics get the Name of the resource looked up by ResourceID, where the base class
            // passes the raw ResourceID.
            U13Analytics.Instance.IAPPurchased(Brimenex.Core.Luminus.Instance.GetResource(_event.ResourceID).Name, _event.ProductInfo, string.Empty, false);
        });
    }

    public override IAction GetIAPFailure(IAPFailure _event, IAction _onConfirmationClosed = null) {
        return new NullAction();
    }

    public override IAction GetPurchaseResultRestore(PurchaseResult _event) {
        return new NullAction();
    }

    /// <summary>
    /// Runs the base connection failure sequence and then hides the indicator once more.
    /// </summary>
    public override IAction GetConnectionFailureForIAPRestore() {
        return new SequentialCompositeAction(GetConnectionFailure(), ActionFactory.GetHideLoadingIndicator());
    }
}
