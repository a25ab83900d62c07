/*
 * Event naming the resource whose "buy" rule transaction failed, with the rule result; Store
 * dispatches it from TransactionComplete.
 */
using Brimenex.Transactions;
using ValleRia.Events;

/**
 * Unlock failed
 */
public class UnlockFailure : Event
{
    public const string EVENT_ID = "UnlockFailure";

    private string m_resourceID;
    /// <summary>
    /// The rule execution result from the failed transaction.
    /// </summary>
    private RuleExecutionResult m_ruleResult;

    public UnlockFailure(string _resourceID, RuleExecutionResult _ruleResult)
        : base(EVENT_ID)
    {
        m_resourceID = _resourceID;
        m_ruleResult = _ruleResult;
    }

    /**
     * The char/item that is being unlocked.
     */
    public string ResourceID
    {
        get { return m_resourceID; }
    }

    /**
     * Execution result data
     */
    public RuleExecutionResult RuleResult
    {
        get { return m_ruleResult; }
    }
}
