/*
 * Keeps FullStoreActionProvider's success and progress handling but returns NullAction for IAP
 * failure, unlock failure and the info and restore connection failures. Those cases show no panel,
 * log nothing and dispatch nothing. The name is always empty.
 */
using ValleRia.Actions;

public class SilentFailureStoreActionProvider : FullStoreActionProvider {
    public SilentFailureStoreActionProvider() : base(string.Empty) {
    }

    public override IAction GetIAPFailure(IAPFailure _event, IAction _onNotificationClosed = null) {
        return new NullAction();
    }

    public override IAction GetUnlockFailure(UnlockFailure _event, IAction _onNotificationClosed = null) {
        return new NullAction();
    }

    public override IAction GetConnectionFailureForIAPInfo() {
        return new NullAction();
    }

    public override IAction GetConnectionFailureForIAPRestore() {
        return new NullAction();
    }
}
