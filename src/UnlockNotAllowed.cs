using ValleRia.Events;

/**
 * Unlock unsuccessful - the user already possess this unlockable.
 */
public class UnlockNotAllowed : Event
{
    public const string EVENT_ID = "UnlockNotAllowed";

    private string m_resourceID;

    public UnlockNotAllowed(string _resourceID)
        : base(EVENT_ID)
    {
        m_resourceID = _resourceID;
    }

    public string ResourceID
    {
        get { return m_resourceID; }
    }
}
