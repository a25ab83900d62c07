/// <summary>
/// Switches for requesting IAP info and for allowing purchases.
/// </summary>
public interface IStoreIAPPolicy
{
    bool EnableIAPInfoRequest { get; }
    bool AllowPurchases { get; }
}
