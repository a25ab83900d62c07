/*
 * Event naming the resource whose "buy" rule transaction succeeded; Store dispatches it from
 * TransactionComplete.
 */
using ValleRia.Events;

/**
 * Unlock successful.
 */
public class UnlockSuccess : Event
{
    public const string EVENT_ID = "UnlockSuccess";
    private string m_resourceID;

    public UnlockSuccess(string _resourceID)
        : base(EVENT_ID)
    {
        m_resourceID = _resourceID;
    }

    public string ResourceID
    {
        get { return m_resourceID; }
    }
}
