/*
 * Event raised when an unlock is refused for lack of funds, naming the resource and the shortfall.
 */
using Brimenex.State;
using ValleRia.Events;

/**
 * Unlock unsuccessful - the player doesn't have enough credits.
 */
public class UnlockNotEnoughResources : Event
{
    public const string EVENT_ID = "UnlockNotEnoughResources";

    private string m_resourceID;
    /// <summary>
    /// Holds only the shortfall: Store records the unlock cost minus the player's coins under
    /// "coins".
    /// </summary>
    private IResourceCollection m_missingResources;

    public UnlockNotEnoughResources(string _resourceID, IResourceCollection _missingResources) : base(EVENT_ID)
    {
        m_resourceID = _resourceID;
        m_missingResources = _missingResources;
    }

    public string ResourceID
    {
        get { return m_resourceID; }
    }

    public IResourceCollection MissingResources
    {
        get { return m_missingResources; }
    }
}
