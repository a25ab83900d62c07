using System.Collections.Generic;

using Brimenex.State;
using Brimenex.Servercomm;
using Brimenex.Transactions;


namespace Brimenex.Offline.Transactions
{
	/// <summary>
	/// Resource checks and bookkeeping shared by the local rules and the game.
	/// </summary>
	public static class RuleUtils
	{
		/// <summary>
		/// Succeeds when _available holds at least every amount of _required; otherwise fails
		/// with FAIL and names what is missing.
		/// </summary>
		public static RuleExecutionResult HasEnoughResources(IResourceCollection _available, IResourceCollection _required)
		{
			List<string> missing = new List<string>();
			foreach(string name in _required.GetAllResourceNames())
			{
				int needed = _required.GetResourceCount(name);
				int held = _available.GetResourceCount(name);
				if(held < needed)
				{
					missing.Add(name + " (" + held + "/" + needed + ")");
				}
			}
			if(missing.Count > 0)
			{
				return Fail("Not enough resources: " + string.Join(", ", missing.ToArray()));
			}
			return Succeed();
		}

		/// <summary>
		/// Adds _factor times each amount of _amounts to the state and records it in the diff
		/// (a factor of -1 takes them away).
		/// </summary>
		public static void ApplyResources(IResourceCollection _state, IResourceCollection _diff, IResourceCollection _amounts, int _factor)
		{
			foreach(string name in _amounts.GetAllResourceNames())
			{
				int amount = _amounts.GetResource(name).Count * _factor;
				_state.AddResourceCount(name, amount);
				_diff.AddResourceCount(name, amount);
			}
		}

		public static RuleExecutionResult Succeed()
		{
			return new RuleExecutionResult(true, ServerResponseStatus.OK, string.Empty, RuleExecutionResult.AdditionalDirective.DIR_NONE);
		}

		public static RuleExecutionResult Fail(string _message)
		{
			return new RuleExecutionResult(false, ServerResponseStatus.FAIL, _message, RuleExecutionResult.AdditionalDirective.DIR_NONE);
		}
	}
}
