/*
 * Event for a completed purchase that holds the resource ID and the store Product. Providers pass
 * ProductInfo to analytics and map ResourceID to a display name.
 */
using ValleRia.AppStores;
using ValleRia.Events;
using ValleRia.AppStores.Events;
using Debug = System.Diagnostics.Debug;

public class IAPSuccess : Event {
    public const string EVENT_ID = "IAPSuccess";
    string m_resourceID;
    Product m_product;

    public IAPSuccess(string _resourceID, Product _product) : base(EVENT_ID) {
        m_resourceID = _resourceID;
        m_product = _product;
    }

    public string ResourceID { get { return m_resourceID; } }

    public Product ProductInfo { get { return m_product; } }
}
