// Stand-in for Unity IAP's Product: definition, listed price and the receipt of a paid purchase
// (null until one is paid).
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public Product(ProductDefinition _definition, ProductMetadata _metadata)
        {
            definition = _definition;
            metadata = _metadata;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }

        public override string ToString()
        {
            return "[Product " + definition.id + ", " + metadata.localizedPriceString + "]";
        }
    }
}
