// Stand-in for Unity IAP's IStoreListener: the callbacks a store client receives from UnityPurchasing.
namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController _controller, IExtensionProvider _extensions);
        void OnInitializeFailed(InitializationFailureReason _error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _args);
        void OnPurchaseFailed(Product _product, PurchaseFailureReason _reason);
    }
}
