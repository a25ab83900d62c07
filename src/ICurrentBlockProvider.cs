/*
 * Exposes the blocks currently offered to the player, as read by the lose-condition check.
 */
using System.Collections.Generic;

public interface ICurrentBlockProvider
{
    IList<Block> AvailableBlocks { get; }
}
