/*
 * Reports a NoBlockFits loss when none of the currently available blocks can be placed anywhere on
 * the board, with rotation counted only if it is allowed.
 */
using System;
using System.Collections.Generic;

public class BlocksDontFitLoseConditionChecker : ILoseConditionChecker
{
    bool m_allowBlockRotation;
    public BlocksDontFitLoseConditionChecker(bool _allowBlockRotation)
    {
        m_allowBlockRotation = _allowBlockRotation;
    }
    public LoseConditions CheckGameOver(IReadOnlyBoard _board, ICurrentBlockProvider _blockProvider, IList<LoseReason> _reasonFilter = null)
    {
        // A null filter means every reason is checked. A filter without NoBlockFits skips the
        // check and returns the default result.
        if (_reasonFilter != null && !_reasonFilter.Contains(LoseReason.NoBlockFits))
        {
            return default(LoseConditions);
        }

        IList<Block> blocks = _blockProvider.AvailableBlocks;

        foreach (Block block in blocks)
        {
            if (_board.BlockFitsAnywhere(block, m_allowBlockRotation))
            {
                return default(LoseConditions);
            }
        }
        // This is reached when no block fits, and also when the list is empty.
        return new LoseConditions(new BlocksDontFitLoseCondition(blocks));
    }
}
