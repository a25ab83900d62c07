/*
 * Carries the list of blocks for a loss in which no block fits.
 */
using System.Collections.Generic;

public struct BlocksDontFitLoseCondition {
	public readonly IList<Block> Blocks;

	public BlocksDontFitLoseCondition(IList<Block>  _blocks) {
		Blocks = _blocks;
	}
}
