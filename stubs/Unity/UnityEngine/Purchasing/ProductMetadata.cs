// Stand-in for Unity IAP's ProductMetadata: the price as the store lists it.
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public ProductMetadata(decimal _price, string _priceString, string _currencyCode)
        {
            localizedPrice = _price;
            localizedPriceString = _priceString;
            isoCurrencyCode = _currencyCode;
        }

        public decimal localizedPrice { get; private set; }
        public string localizedPriceString { get; private set; }
        public string isoCurrencyCode { get; private set; }
    }
}
