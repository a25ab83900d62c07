/*
 * Event for a failed purchase that carries the resource ID, the error strings and an optional rule
 * result, which FullStoreActionProvider reads to classify the failure. The event holds no
 * FailureType; the provider derives it.
 */
using System.Collections.Generic;
using System.Linq;
using ValleRia.AppStores;
using ValleRia.Events;
using Brimenex.Transactions;
using Debug = System.Diagnostics.Debug;

public class IAPFailure : Event {
    public enum FailureType {
        PurchasesNotAvailable,
        NotSupportedOffline,
        PurchaseAborted,
        GenericError
    }
    public const string EVENT_ID = "IAPFailure";

    private string m_resourceID;
    private IList<string> m_errors;
    private Brimenex.Transactions.RuleExecutionResult m_ruleResult;

    public IAPFailure(string _resourceID, IList<string> _errors, Brimenex.Transactions.RuleExecutionResult _ruleResult) : base(EVENT_ID) {
        m_resourceID = _resourceID;
        m_errors = _errors;
        m_ruleResult = _ruleResult;
    }

    /// <summary>
    /// Converts each StoreError with ToString, which is the string form GetIAPFailureType compares
    /// against.
    /// </summary>
    public IAPFailure(string _resourceID, IList<StoreError> _errors, Brimenex.Transactions.RuleExecutionResult _ruleResult) : this(_resourceID, _errors.ToList().ConvertAll(x => x.ToString()), _ruleResult) {
    }

    public string ResourceID { get { return m_resourceID; } }

    public IList<string> Errors { get { return m_errors; } }

    public Brimenex.Transactions.RuleExecutionResult RuleResult {
        get { return m_ruleResult; }
    }
}
