using System;
using System.Collections.Generic;
using Brimenex.Offline.Transactions;
using Brimenex.Transactions;

namespace Brimenex.Core.Config
{
    public class RuleExecutionMgrRecipe : AbstractConfigRecipe
    {
        public const string RuleExecutionMgrKey = "rule_execution_mgr";

        /// <summary>
        /// Supplies Luminus's own rule manager with the given rules added, so the offline
        /// transactions run the same rules the game registers on Luminus.Instance.RuleManager.
        /// </summary>
        public RuleExecutionMgrRecipe(IDictionary<string, AbstractRuleExecutor> _rules)
        {
            m_container[RuleExecutionMgrKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                RuleExecutionMgr manager = Luminus.Instance.RuleManager;
                foreach (KeyValuePair<string, AbstractRuleExecutor> rule in _rules)
                {
                    try
                    {
                        manager.RegisterExecutor(rule.Key, rule.Value);
                    }
                    catch (ArgumentException e)
                    {
                        Luminus.Logger.Warning("Rule " + rule.Key + " is registered already: " + e.Message);
                    }
                }
                return manager;
            });
        }
    }
}
