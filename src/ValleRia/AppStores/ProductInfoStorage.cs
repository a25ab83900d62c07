using System.Collections.Generic;

namespace ValleRia.AppStores
{
    /// <summary>
    /// Keeps the latest product information an app store answered, by product ID.
    /// </summary>
    public class ProductInfoStorage
    {
        private readonly Dictionary<string, Product> m_products = new Dictionary<string, Product>();

        /// <summary>
        /// Stores the given products, replacing earlier information about the same IDs.
        /// </summary>
        public void StoreProductInfo(List<Product> _products)
        {
            foreach (Product product in _products)
            {
                m_products[product.ProductId] = product;
            }
        }

        /// <summary>
        /// The stored information about a product, or null when the store hasn't answered about it.
        /// </summary>
        public Product GetProductInfo(string _productID)
        {
            Product product;
            if (_productID == null || !m_products.TryGetValue(_productID, out product))
            {
                return null;
            }
            return product;
        }
    }
}
