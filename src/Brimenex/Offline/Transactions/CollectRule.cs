using System.Collections.Generic;

using Brimenex.Commands;
using Brimenex.Content.Core;
using Brimenex.GameMetrics;
using Brimenex.Resources;
using Brimenex.Servercomm;
using Brimenex.State;
using Brimenex.Transactions;


namespace Brimenex.Offline.Transactions
{
	/// <summary>
	/// "collect": for each listed resource, gives the worth of its valuable context (the resource
	/// itself when no worth is set) for free. Refused when the resource is not valuable, a
	/// non-consumable one is already owned, or the user lacks its requirements.
	/// </summary>
	public class CollectRule : AbstractRuleExecutor
	{
		public CollectRule(IResourceMgr _resourceMgr, IRuntimeEnvMgr _runtimeEnvironment, MetricModifyHelper _metricModHelper)
			: base(new List<string> { "collect" }, _resourceMgr, _runtimeEnvironment, _metricModHelper)
		{
		}

		public override RuleExecutionResult ExecuteTransaction(TransactionParams _params, IResourceCollection _selectedState, IResourceCollection _diffState, MetricsContainer _metrics)
		{
			if(_params.resourceList.Count == 0)
			{
				return RuleUtils.Fail("No resource to collect");
			}

			foreach(string resourceID in _params.resourceList)
			{
				GameResource resource = GetResourceMgr().GetResource(resourceID);
				if(resource == null)
				{
					return RuleUtils.Fail("There is no registered resource by the name " + resourceID);
				}
				ValuableContext valuable = resource.GetContext<ValuableContext>(ContextConsts.kTraitValuable);
				if(valuable == null)
				{
					return RuleUtils.Fail(resourceID + " cannot be collected");
				}
				if(resource.HasTrait(ContextConsts.kTraitNonConsumable) && _selectedState.HasResource(resourceID))
				{
					return RuleUtils.Fail(resourceID + " is already owned");
				}

				RuleExecutionResult check = RuleUtils.HasEnoughResources(_selectedState, valuable.Requirements);
				if(!check.success)
				{
					return check;
				}

				if(valuable.Worth.IsEmpty())
				{
					_selectedState.AddResourceCount(resourceID, 1);
					_diffState.AddResourceCount(resourceID, 1);
				}
				else
				{
					RuleUtils.ApplyResources(_selectedState, _diffState, valuable.Worth, 1);
				}
			}
			return new RuleExecutionResult(true, ServerResponseStatus.OK, string.Empty, RuleExecutionResult.AdditionalDirective.DIR_NONE);
		}
	}
}
