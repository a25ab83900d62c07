/*
 * Groups what a transaction produced: the rule execution result, the parameters it ran with, the
 * resulting user state, a diff state and metrics. The short constructor fills the last three with
 * new empty objects. Success and Directives read directly from Result, so Result must be set
 * before they are used.
 */
using Brimenex.Commands;
using Brimenex.Servercomm;
using Brimenex.State;
using Brimenex.GameMetrics;


namespace Brimenex.Transactions
{
	public class TransactionResults
	{
		public RuleExecutionResult Result;
		public TransactionParams TransactionParams;
		public UserState UserState;
		public BasicState DiffState;
		public MetricsContainer Metrics;

		public TransactionResults(RuleExecutionResult _result, TransactionParams _params) : this(_result, _params, new UserState(), new BasicState(), new MetricsContainer())
		{
		}

		public TransactionResults(RuleExecutionResult _result, TransactionParams _params, UserState _userState, BasicState _diffUserState, MetricsContainer _metrics)
		{
			Result = _result;
			TransactionParams = _params;
			UserState = _userState;
			DiffState = _diffUserState;
			Metrics = _metrics;
		}

		public bool Success
		{
			get { return Result.success; }
		}

		public RuleExecutionResult.AdditionalDirective Directives
		{
			get { return Result.directives; }
		}

		public override string ToString ()
		{
			return string.Format ("[TransactionResults: Success={0}, Params={1}]", Success, TransactionParams);
		}

	}
}
