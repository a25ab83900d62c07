// Stand-in for Unity IAP's ProductCollection: the products a store was initialised with.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// A fixed copy of the products, searched in order; unmatched IDs give null.
    /// </summary>
    public class ProductCollection
    {
        private readonly Product[] m_products;

        public ProductCollection(IList<Product> _products)
        {
            m_products = new List<Product>(_products).ToArray();
        }

        public Product[] all { get { return m_products; } }

        public Product WithID(string _id)
        {
            foreach (Product product in m_products)
            {
                if (product.definition.id == _id || product.definition.storeSpecificId == _id)
                {
                    return product;
                }
            }
            return null;
        }
    }
}
