/*
 * Event carrying the product list once store info is loaded. The list reference is stored and
 * exposed as given.
 */
using System.Collections.Generic;
using ValleRia.AppStores;
using ValleRia.Events;
using ValleRia.Utils;
using Debug = System.Diagnostics.Debug;

public class IAPInfoReady : Event {
    public const string EVENT_ID = "IAPInfoReady";
    private IList<Product> m_products;

    public IAPInfoReady(IList<Product> _products) : base(EVENT_ID) {
        m_products = _products;
    }

    public IList<Product> Products {
        get { return m_products; }
    }
}
