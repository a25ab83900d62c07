/// <summary>
/// Fixed IStoreIAPPolicy whose two flags, set once in the constructor, say whether IAP product info
/// may be requested and whether purchases are allowed.
/// </summary>
public class SimpleStoreIAPPolicy : IStoreIAPPolicy
{
    private bool m_enableInfo;
    private bool m_allowPurchases;

    public SimpleStoreIAPPolicy(bool _enableInfo, bool _allowPurchases)
    {
        m_enableInfo = _enableInfo;
        m_allowPurchases = _allowPurchases;
    }

    #region IStoreIAPPolicy implementation

    public bool EnableIAPInfoRequest
    {
        get
        {
            return m_enableInfo;
        }
    }

    public bool AllowPurchases
    {
        get
        {
            return m_allowPurchases;
        }
    }

    #endregion
}

public class DefaultStoreIAPPolicy : SimpleStoreIAPPolicy
{
    /// <summary>
    /// The default policy enables both product info requests and purchases.
    /// </summary>
    public DefaultStoreIAPPolicy() : base(true, true) 
    {
    }
}
