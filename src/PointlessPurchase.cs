using ValleRia.Events;

/**
 * The purchase would bring the user nothing; carries the reason why.
 */
public class PointlessPurchase : Event
{
    public const string EVENT_ID = "PointlessPurchase";

    private string m_resourceID;
    private string m_reasonMsg;

    public PointlessPurchase(string _resourceID, string _reason)
        : base(EVENT_ID)
    {
        m_resourceID = _resourceID;
        m_reasonMsg = _reason;
    }

    public string ResourceID
    {
        get { return m_resourceID; }
    }

    public string ReasonMsg
    {
        get { return m_reasonMsg; }
    }
}
