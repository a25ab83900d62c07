/*
 * Store provider for in-game use that drops the success panels. Purchase and unlock success only
 * log the event and run the caller's callback, and connection failures for info and restore
 * produce no action. Everything else, including IAP connection failures, comes from
 * FullStoreActionProvider.
 */
using ValleRia.Actions;
using ValleRia.Logging;
using Debug = System.Diagnostics.Debug;

public class InGameStoreActionProvider : FullStoreActionProvider {
    public InGameStoreActionProvider(string _name = "")
        : base(_name) {
    }

    /// <summary>
    /// The callback runs as soon as the action executes, since no panel is shown to wait for.
    /// </summary>
    public override IAction GetIAPSuccess(IAPSuccess _event, IAction _onNotificationClosed = null) {
        SWLogger.Info("GetIAPSuccess: " + _event);
        return new DelegateAction(() => {
            if (_onNotificationClosed != null) {
                _onNotificationClosed.Execute();
            }
        });
    }

    public override IAction GetUnlockSuccess(UnlockSuccess _event, IAction _onNotificationClosed = null) {
        SWLogger.Info("GetUnlockSuccess: " + _event);
        return new DelegateAction(() => {
            if (_onNotificationClosed != null) {
                _onNotificationClosed.Execute();
            }
        });
    }

    public override IAction GetConnectionFailureForIAPInfo() {
        return new NullAction();
    }

    public override IAction GetConnectionFailureForIAPRestore() {
        return new NullAction();
    }
}
