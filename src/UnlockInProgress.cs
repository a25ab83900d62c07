using ValleRia.Events;

/**
 * The unlocking process of an item has begun.
 * 
 * NOTE: This event is not sufficient to deterministically estimate whether the unlock process succeeded or not.
 * Use it ONLY to block user interaction until the transaction result arrives.
 */
public class UnlockInProgress : Event
{
    public const string EVENT_ID = "UnlockInProgress";

    private string m_resourceID;

    public UnlockInProgress(string _resourceID)
        : base(EVENT_ID)
    {
        m_resourceID = _resourceID;
    }

    /// The char/item that is being unlocked.
    public string ResourceID
    {
        get { return m_resourceID; }
    }
}
