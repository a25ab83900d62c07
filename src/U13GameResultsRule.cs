/*
 * Offline executor for the game_results transaction. ExecuteTransaction parses four integer
 * parameters into a GameResults. It fails if any of them is missing or not a number, or if no
 * coins resource is registered. Otherwise GameResultsAgent adds the earned coins and updates the
 * best score, and the rule reports OK. Failures come back as a FAIL result with a message rather
 * than an exception.
 */
using System;
using System.Collections.Generic;

using Brimenex.Offline.Transactions;

using Brimenex.Resources;
using Brimenex.Transactions;
using Brimenex.GameMetrics;
using Brimenex.Servercomm;
using Brimenex.State;
using Brimenex.Commands;


public class U13GameResultsRule : AbstractRuleExecutor
{
	static string COINS_RESOURCE = "coins";

    /// <summary>
    /// Registered under game_results, the same key U13BrimenexConfig uses when registering this
    /// executor.
    /// </summary>
    public U13GameResultsRule(IResourceMgr _resourceMgr, IRuntimeEnvMgr _runtimeVars, MetricModifyHelper _metricModHelper)
        : base(new List<string>() { "game_results" }, _resourceMgr, _runtimeVars, _metricModHelper)
    {
    }

	public override RuleExecutionResult ExecuteTransaction(TransactionParams _params, IResourceCollection _selectedState, IResourceCollection _diffState, MetricsContainer _metrics)
	{
		RuleExecutionResult error = null;
		GameResults results = ParseResults(_params, out error);

		if (error != null)
		{
			return error;
		}

		// Checked before any state changes, so a missing coins resource leaves both collections
		// untouched.
		GameResource coins = GetResourceMgr().GetResource(COINS_RESOURCE);

		if (coins == null)
		{
			return new RuleExecutionResult(false, ServerResponseStatus.FAIL, "There is no registered resource by the name " + COINS_RESOURCE, RuleExecutionResult.AdditionalDirective.DIR_NONE);
		}

		// A new agent is built per transaction, so its lazily made calculator is not kept between
		// games.
		GameResultsAgent agent = new GameResultsAgent(GetResourceMgr(), GetRuntimeEnvironment(), GetMetricsModificationHelper());
		agent.UpdateWithSessionResults(results, _metrics, _selectedState, _diffState);

		return new RuleExecutionResult(true, ServerResponseStatus.OK, string.Empty, RuleExecutionResult.AdditionalDirective.DIR_NONE);
	}


    private GameResults ParseResults(TransactionParams _params, out RuleExecutionResult _error)
    {
        _error = null;


        int? score = GetIntParam(_params, "score");
        int? placed_blocks = GetIntParam(_params, "blocks_placed");
        int? removed_lines = GetIntParam(_params, "removed_lines");
        int? removed_tiles = GetIntParam(_params, "removed_tiles");

        List<int?> parsed = new List<int?> { score, placed_blocks, removed_lines, removed_tiles };
        List<string> names = new List<string> { "score", "blocks_placed", "removed_lines", "removed_tiles" };

        for (int i = 0; i < parsed.Count; i++)
        {
            int? val = parsed[i];
            string name = names[i];

            if (val == null)
            {
                // val is null on this path, so the message ends with an empty value, for example
                // "Empty or invalid param value: score=".
                _error = new RuleExecutionResult(false, ServerResponseStatus.FAIL, "Empty or invalid param value: " + name + "=" + val, RuleExecutionResult.AdditionalDirective.DIR_NONE);
                // The first bad parameter stops the check; the caller returns the error and
                // ignores this empty GameResults.
                return new GameResults();
            }
        }


        // Every entry passed the null check above, so these .Value reads cannot throw.
        IReadOnlyGameStats stats = new EventAwareGameStats(placed_blocks.Value, removed_lines.Value, removed_tiles.Value);
        GameResults results = new GameResults(stats, score.Value);
        
        return results;
    }

    private int? GetIntParam(TransactionParams _params, string _param)
    {
        string param = _params.GetParam(_param, null);

        if (param != null)
        {
            try
            {
                // Convert.ToInt32 throws for text such as "12a" or a number beyond int range like
                // "3000000000"; both cases become null.
                return Convert.ToInt32(param);
            }
            catch (Exception)
            {
                
            }
        }

        return null;
    }
}
