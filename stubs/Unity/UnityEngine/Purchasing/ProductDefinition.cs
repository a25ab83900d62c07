// Stand-in for Unity IAP's ProductDefinition: a configured product's ID and type.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public ProductDefinition(string _id, ProductType _type)
        {
            id = _id;
            storeSpecificId = _id;
            type = _type;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }
}
