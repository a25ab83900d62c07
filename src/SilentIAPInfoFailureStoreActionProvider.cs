/*
 * Same as FullStoreActionProvider, except that a connection failure while requesting IAP info
 * produces no action.
 */
using ValleRia.Actions;

public class SilentIAPInfoFailureStoreActionProvider : FullStoreActionProvider {
    public SilentIAPInfoFailureStoreActionProvider() : base(string.Empty) {
    }

    public override IAction GetConnectionFailureForIAPInfo() {
        return new NullAction();
    }
}
