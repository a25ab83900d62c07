/*
 * Saved game state: board, offered blocks, progress, score, stats, power-ups, and metadata such as
 * duration.
 */
using System;
using System.Collections.Generic;

public interface ISavegame
{
    Board Board { get; }
    IList<Block> AvailableBlocks { get; }
    int Progress { get; }
    int Score { get; }
    IReadOnlyGameStats Stats { get; }
    IPowerUpState PowerupState { get; }
    ISavegameMeta Meta { get; }
}
