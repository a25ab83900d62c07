namespace ValleRia.AppStores
{
    /// <summary>
    /// Why an app store refused or failed a purchase.
    /// </summary>
    public enum StoreError
    {
        UnknownError,
        PurchasesNotAvailable,
        ExistingPurchasePending,
        InvalidProductID,
        InvalidSignature,
        NonConsumableCannotBePurchasedAgain
    }
}
