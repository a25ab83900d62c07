using ValleRia.Events;

/**
 * An event that signalizes a FULL and ACTUAL transaction end - be it success or failure. Used from the relevant module (shop or chars).
 */
public class SignificantEventFullyComplete : Event
{
    private string m_resourceID;

    public SignificantEventFullyComplete(string _eventID, string _resourceID)
        : base(_eventID)
    {
        m_resourceID = _resourceID;
    }

    /**
     * The char/item that is being unlocked.
     */
    public string ResourceID
    {
        get { return m_resourceID; }
    }
}

/**
  * Signalizes a the unlock process is complete.
  */
public class UnlockSuccessfullyComplete : SignificantEventFullyComplete
{
    public const string EVENT_ID = "UnlockSuccessFullyComplete";

    public UnlockSuccessfullyComplete(string _resourceID)
        : base(EVENT_ID, _resourceID)
    {
    }
}

/**
  * Signalizes a the unlock process is fully complete, but unsuccessfully.
  */
public class UnlockFailedToComplete : SignificantEventFullyComplete
{
    public const string EVENT_ID = "UnlockFailedToComplete";

    public UnlockFailedToComplete(string _resourceID)
        : base(EVENT_ID, _resourceID)
    {
    }
}  

/**
  * Signalizes the IAP process is complete.
  */
public class IAPSuccessfullyComplete : SignificantEventFullyComplete
{
    public const string EVENT_ID = "IAPSuccessFullyComplete";

    private ValleRia.AppStores.Product m_product;

    public IAPSuccessfullyComplete(string _resourceID, ValleRia.AppStores.Product _product)
        : base(EVENT_ID, _resourceID)
    {
        m_product = _product;
    }

    public ValleRia.AppStores.Product ProductInfo
    {
        get { return m_product; }
    }
}

/**
  * Signalizes the IAP process is fully complete, but unsuccessfully.
  */
public class IAPFailedToComplete : SignificantEventFullyComplete
{
    public const string EVENT_ID = "IAPFailedToComplete";

    public IAPFailedToComplete(string _resourceID)
        : base(EVENT_ID, _resourceID)
    {
    }
}
