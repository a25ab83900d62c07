using Brimenex.Content.Core;
using Brimenex.GameMetrics;
using Brimenex.Resources;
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
	public class BuyRule : CollectRule
	{
		const string kBoughtWithVirtualCurrency = "brimenex_resources_bought_with_virtual_currency";

		public BuyRule(IResourceMgr _resourceMgr, IRuntimeEnvMgr _runtimeEnvironment, MetricModifyHelper _metricModHelper)
			: base("buy", ContextConsts.kTraitBuyable, "cannot be bought with virtual currency", _resourceMgr, _runtimeEnvironment, _metricModHelper)
		{
		}

		protected override RuleExecutionResult Pay(ValuableContext _context, IResourceCollection _selectedState, IResourceCollection _diffState, MetricsContainer _metrics)
		{
			ResourceCollection cost = (_context as BuyableContext).Cost;
			RuleExecutionResult check = RuleUtils.HasEnoughResources(_selectedState, cost);
			if(check.success)
			{
				RuleUtils.ApplyResources(_selectedState, _diffState, cost, -1);
				GetMetricsModificationHelper().ModifyMetrics(_metrics, new MetricModificationData(MetricModifyAction.ADD, kBoughtWithVirtualCurrency, "1"));
			}
			return check;
		}
	}
}
