/*
 * Receives board events to refresh the BoardView passed to Initialize; line removal and extra-life
 * tile removal each come as a will-happen and a happened pair.
 */
using System.Collections.Generic;

public interface IBoardViewUpdater
{
    void Initialize(BoardView _boardView);
    void UpdateTileAt(Point _pos);
    void HandleMaxClusterSizeExceeded();
    void HandleBlockPlacedOnBoard(BlockPlacement _placement);
    void HandleLineWillBeRemoved(IList<LineInfo> _lines);
    void HandleLineRemoved(IList<LineInfo> _lines);
    void HandleClusterRemoved(BoardTileCluster _cluster);
    void HandleBoardCreated();
    void HandleBoardSizeChanged(IList<Point> _tiles, IReadOnlyBoard _board);
    void HandleExtraLifeWillRemoveTiles(IList<Point> _tiles);
    void HandleExtraLifeRemovedTiles(IList<Point> _tiles);
}
