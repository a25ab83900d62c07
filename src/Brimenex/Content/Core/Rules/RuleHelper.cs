using System.Collections.Generic;
using Brimenex.Commands;
using Brimenex.Core;
using Brimenex.GameMetrics;

namespace Brimenex.Content.Core.Rules
{
    /// <summary>
    /// The game's entry to transactions and metric updates: each call becomes a command that
    /// Luminus runs (on the server, or locally through RuleExecutionMgr when offline). The outcome
    /// arrives as a TransactionComplete event.
    /// </summary>
    public static class RuleHelper
    {
        public static void ExecuteRule(string _rule, List<string> _resources, Dictionary<string, string> _params)
        {
            TransactionParams transaction = new TransactionParams(_rule, _resources ?? new List<string>(), _params ?? new Dictionary<string, string>());
            Luminus.Instance.ExecuteCommand(new BasicCommand("execute_transaction", transaction));
        }

        public static void CollectResource(string _resourceID)
        {
            ExecuteRule("collect", new List<string> { _resourceID }, null);
        }

        public static void UpdateMetric(MetricModifyAction _action, string _metric, string _value)
        {
            Luminus.Instance.ExecuteCommand(new BasicCommand("update_user_metric", new MetricStateParams(_action, _metric, _value)));
        }
    }
}
