// Stand-in for Unity IAP's ConfigurationBuilder: collects the products to initialise the store with.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Collects product definitions in memory; the module argument is ignored.
    /// </summary>
    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> m_products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule _module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string _id, ProductType _type)
        {
            m_products.RemoveAll(p => p.id == _id);
            m_products.Add(new ProductDefinition(_id, _type));
            return this;
        }

        public IList<ProductDefinition> products { get { return m_products; } }
    }
}
