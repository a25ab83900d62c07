// Stand-in for Unity IAP's IStoreController: the configured products and the purchase call.
namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product _product, string _payload);
    }
}
