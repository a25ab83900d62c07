using System.Collections.Generic;

using Brimenex.Commands;
using Brimenex.Content.Core;
using Brimenex.GameMetrics;
using Brimenex.Resources;
using Brimenex.State;
using Brimenex.Transactions;


namespace Brimenex.Offline.Transactions
{
	/// <summary>
	/// "collect": for each listed resource, gives the worth of its valuable context (the resource
	/// itself when no worth is set) for free. Refused when the resource is not valuable, a
	/// non-consumable one is already owned, or the user lacks its requirements. A rule that gives
	/// the worth of another context for a price (BuyRule) overrides Pay.
	/// </summary>
	public class CollectRule : AbstractRuleExecutor
	{
		private string m_trait;
		private string m_notApplicable;

		public CollectRule(IResourceMgr _resourceMgr, IRuntimeEnvMgr _runtimeEnvironment, MetricModifyHelper _metricModHelper)
			: this("collect", ContextConsts.kTraitValuable, "cannot be collected", _resourceMgr, _runtimeEnvironment, _metricModHelper)
		{
		}

		/// <summary>
		/// _notApplicable ends the refusal for a resource without a context of _trait.
		/// </summary>
		protected CollectRule(string _ruleID, string _trait, string _notApplicable, IResourceMgr _resourceMgr, IRuntimeEnvMgr _runtimeEnvironment, MetricModifyHelper _metricModHelper)
			: base(new List<string> { _ruleID }, _resourceMgr, _runtimeEnvironment, _metricModHelper)
		{
			m_trait = _trait;
			m_notApplicable = _notApplicable;
		}

		public override RuleExecutionResult ExecuteTransaction(TransactionParams _params, IResourceCollection _selectedState, IResourceCollection _diffState, MetricsContainer _metrics)
		{
			if(_params.resourceList.Count == 0)
			{
				return RuleUtils.Fail("No resource to " + RuleIDs[0]);
			}

			foreach(string resourceID in _params.resourceList)
			{
				GameResource resource = GetResourceMgr().GetResource(resourceID);
				if(resource == null)
				{
					return RuleUtils.Fail("There is no registered resource by the name " + resourceID);
				}
				ValuableContext context = resource.GetContext<ValuableContext>(m_trait);
				if(context == null)
				{
					return RuleUtils.Fail(resourceID + " " + m_notApplicable);
				}
				if(resource.HasTrait(ContextConsts.kTraitNonConsumable) && _selectedState.HasResource(resourceID))
				{
					return RuleUtils.Fail(resourceID + " is already owned");
				}

				RuleExecutionResult check = RuleUtils.HasEnoughResources(_selectedState, context.Requirements);
				if(!check.success)
				{
					return check;
				}
				check = Pay(context, _selectedState, _diffState, _metrics);
				if(!check.success)
				{
					return check;
				}

				if(context.Worth.IsEmpty())
				{
					_selectedState.AddResourceCount(resourceID, 1);
					_diffState.AddResourceCount(resourceID, 1);
				}
				else
				{
					RuleUtils.ApplyResources(_selectedState, _diffState, context.Worth, 1);
				}
			}
			return RuleUtils.Succeed();
		}

		/// <summary>
		/// Takes the price of one resource from the user before its worth is given; collecting is free.
		/// </summary>
		protected virtual RuleExecutionResult Pay(ValuableContext _context, IResourceCollection _selectedState, IResourceCollection _diffState, MetricsContainer _metrics)
		{
			return RuleUtils.Succeed();
		}
	}
}
