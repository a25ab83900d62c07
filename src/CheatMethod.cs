/*
 * Cheat actions that change the board, the blocks, or the removed-line count.
 */

public enum CheatMethod
{
    FillBoard = 0,
    EmptyBoard,
    GenerateNewBlocks,
    GenerateLargeBlocks,
    GenerateSingleColorBlocks,
    IncreaseRemovedLines,
    BreakLargestCluster
}
