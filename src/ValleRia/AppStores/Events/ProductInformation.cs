using System.Collections.Generic;
using ValleRia.Events;

namespace ValleRia.AppStores.Events
{
    /// <summary>
    /// The app store's product information (empty when the store could not answer).
    /// </summary>
    public class ProductInformation : Event
    {
        public const string EVENT_ID = "ProductInformation";

        private readonly List<Product> m_products;

        public ProductInformation(List<Product> _products)
            : base(EVENT_ID)
        {
            m_products = _products;
        }

        public List<Product> Products { get { return m_products; } }

        public override string ToString()
        {
            return string.Format("[ProductInformation: Products={0}]", m_products.Count);
        }
    }
}
