/*
 * Builds the string parameter map for a game_results transaction from a GameResults. It uses the
 * same four keys that U13GameResultsRule reads back and parses as integers.
 */
using System.Collections.Generic;


public static class RuleParamFactory
{
	public static Dictionary<string, string> GetGameResultsParams(GameResults _results)
	{
		Dictionary<string, string> resultParams = new Dictionary<string, string>();
		
		resultParams["score"] = _results.Score.ToString ();
        resultParams["blocks_placed"] = _results.Stats.BlocksPlaced.ToString ();
        resultParams["removed_lines"] = _results.Stats.LinesRemoved.ToString ();
        resultParams["removed_tiles"] = _results.Stats.TilesRemoved.ToString ();

		return resultParams;
	}
}
