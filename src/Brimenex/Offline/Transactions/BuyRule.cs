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
	/// "buy": for each listed resource, takes the cost of its buyable context from the user and
	/// gives its worth (the resource itself when no worth is set). Refused when the resource is
	/// not buyable, a non-consumable one is already owned, or the user lacks the requirements or
	/// the cost. Counts each purchase in the metric brimenex_resources_bought_with_virtual_currency.
	/// </summary>
	public class BuyRule : AbstractRuleExecutor
	{
		const string kBoughtWithVirtualCurrency = "brimenex_resources_bought_with_virtual_currency";

		public BuyRule(IResourceMgr _resourceMgr, IRuntimeEnvMgr _runtimeEnvironment, MetricModifyHelper _metricModHelper)
			: base(new List<string> { "buy" }, _resourceMgr, _runtimeEnvironment, _metricModHelper)
		{
		}

		public override RuleExecutionResult ExecuteTransaction(TransactionParams _params, IResourceCollection _selectedState, IResourceCollection _diffState, MetricsContainer _metrics)
		{
			if(_params.resourceList.Count == 0)
			{
				return RuleUtils.Fail("No resource to buy");
			}

			foreach(string resourceID in _params.resourceList)
			{
				GameResource resource = GetResourceMgr().GetResource(resourceID);
				if(resource == null)
				{
					return RuleUtils.Fail("There is no registered resource by the name " + resourceID);
				}
				BuyableContext buyable = resource.GetContext<BuyableContext>(ContextConsts.kTraitBuyable);
				if(buyable == null)
				{
					return RuleUtils.Fail(resourceID + " cannot be bought with virtual currency");
				}
				if(resource.HasTrait(ContextConsts.kTraitNonConsumable) && _selectedState.HasResource(resourceID))
				{
					return RuleUtils.Fail(resourceID + " is already owned");
				}

				RuleExecutionResult check = RuleUtils.HasEnoughResources(_selectedState, buyable.Requirements);
				if(!check.success)
				{
					return check;
				}
				check = RuleUtils.HasEnoughResources(_selectedState, buyable.Cost);
				if(!check.success)
				{
					return check;
				}

				RuleUtils.ApplyResources(_selectedState, _diffState, buyable.Cost, -1);
				if(buyable.Worth.IsEmpty())
				{
					_selectedState.AddResourceCount(resourceID, 1);
					_diffState.AddResourceCount(resourceID, 1);
				}
				else
				{
					RuleUtils.ApplyResources(_selectedState, _diffState, buyable.Worth, 1);
				}
				GetMetricsModificationHelper().ModifyMetrics(_metrics, new MetricModificationData(MetricModifyAction.ADD, kBoughtWithVirtualCurrency, "1"));
			}
			return new RuleExecutionResult(true, ServerResponseStatus.OK, string.Empty, RuleExecutionResult.AdditionalDirective.DIR_NONE);
		}
	}
}
