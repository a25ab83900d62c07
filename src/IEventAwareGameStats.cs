/*
 * Read-only game statistics plus handlers for placement, line removal, rotation and new board
 * state events.
 */
using System.Collections.Generic;

public interface IEventAwareGameStats : IReadOnlyGameStats
{
    void HandleBlockPlaced(BlockPlacement _placement);
    void HandleLinesRemoved(IList<LineInfo> _lines);
    void HandleBlockRotated(Block _block);
    void HandleNewBoardState(Board _board);
}
