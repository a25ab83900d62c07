/*
 * Game-logic hooks for a placed block with its lose reason, a pressed board tile, and line removal
 * before and after it happens.
 */
using System.Collections.Generic;

public interface IGameEventHandler
{
    void HandleBlockPlacedOnBoard(Block _block, Point _pos, Board _board, LoseReason _loseReason);
    void HandleBoardTilePressed(Point _pos);
    void HandleLinesWillBeRemoved(IList<LineInfo> _lines);
    void HandleLinesWereRemoved(IList<LineInfo> _lines);
}
