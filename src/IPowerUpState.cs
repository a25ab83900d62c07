/*
 * Snapshot of extra lives left and the methods already used to swap blocks.
 */
using System.Collections.Generic;

public interface IPowerUpState
{
    int ExtraLivesAvailable { get; }
    IList<BlockSwapPurchaseMgr.Method> SwapBlocksUsedMethods { get; }
}
