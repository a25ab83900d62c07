/*
 * Offline executor for the rewarded_ad transaction. It requires the transaction's resource list to
 * hold exactly one name, and that name must be registered with the resource manager. It then hands
 * the whole transaction to a CollectRule built from the same managers, logs the outcome and
 * returns that rule's result.
 */
using System.Collections.Generic;

using Brimenex.Offline.Transactions;

using Brimenex.Resources;
using Brimenex.Transactions;
using Brimenex.GameMetrics;
using Brimenex.Servercomm;
using Brimenex.State;
using Brimenex.Commands;

using ValleRia.Core;

using Brimenex.Content.Core.Rules;



public class U13WatchRewawrdedVideoRule : AbstractRuleExecutor
{
    public U13WatchRewawrdedVideoRule(IResourceMgr _resourceMgr, IRuntimeEnvMgr _runtimeVars, MetricModifyHelper _metricModHelper)
        : base(new List<string>() { "rewarded_ad" }, _resourceMgr, _runtimeVars, _metricModHelper)
    {
    }

    public override RuleExecutionResult ExecuteTransaction(TransactionParams _params, IResourceCollection _selectedState, IResourceCollection _diffState, MetricsContainer _metrics)
    {
        List<string> _resourceList = _params.resourceList;

        // An empty list fails as well as one with several names; for example, two entries are
        // rejected before any lookup.
        if (_resourceList.Count != 1)
        {
            return new RuleExecutionResult(false, ServerResponseStatus.FAIL, "Invalid number of resource in resource list, in rewarded_ad. There must be exactly one resource", RuleExecutionResult.AdditionalDirective.DIR_NONE);
        }

        GameResource resource = GetResourceMgr().GetResource(_resourceList[0]);

        if (resource == null)
        {
            SW.Logger.Warning("There is no registered resource by the name " + _resourceList[0]);
            // This failure carries an empty message; the resource name appears only in the warning
            // log.
            return new RuleExecutionResult(false, ServerResponseStatus.FAIL, string.Empty, RuleExecutionResult.AdditionalDirective.DIR_NONE);
        }

        CollectRule rule = new CollectRule(GetResourceMgr(), GetRuntimeEnvironment(), GetMetricsModificationHelper());
        // CollectRule receives the original parameters, so it works on the same single resource
        // checked above.
        RuleExecutionResult result = rule.ExecuteTransaction(_params, _selectedState, _diffState, _metrics);

        SW.Logger.Info(" --------------------- WatchRewardedVideo success: " + result.success + ", " + result.message);

        return result;
    }
}
