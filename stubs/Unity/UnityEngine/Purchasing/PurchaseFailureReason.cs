// Stand-in for Unity IAP's PurchaseFailureReason.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Why a purchase failed.
    /// </summary>
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }
}
