/*
 * Builds the initial board, caps its size, and returns positions from a progress check.
 */
using System.Collections.Generic;

public interface IBoardProgressManager
{
    Board CreateInitialBoard();
    GridRect MaxSize { get; }
    IList<Point> CheckRenewProgress(Board _board);
}
