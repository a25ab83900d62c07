// Stand-in for Unity IAP's PurchaseEventArgs: the product of a paid purchase.
namespace UnityEngine.Purchasing
{
    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product _product)
        {
            purchasedProduct = _product;
        }

        public Product purchasedProduct { get; private set; }
    }
}
