/*
 * Base board view updater: Initialize stores the board view, UpdateTileAt copies the model tile at
 * a position into that view, and every other handler is an empty virtual hook for subclasses.
 * Initialize must run before UpdateTileAt, which dereferences the stored view.
 */
using System.Collections.Generic;
/// <summary>
/// A board view updater with just the very basic functionality.
/// </summary>
public class StandardBoardViewUpdater : IBoardViewUpdater
{
    /// <summary>
    /// Null until Initialize; subclasses reach it only through GetBoardView.
    /// </summary>
    private BoardView m_boardView;

    protected BoardView GetBoardView()
    {
        return m_boardView;
    }

    #region implemented members of IBoardViewUpdater

    public void Initialize(BoardView _boardView)
    {
        m_boardView = _boardView;
    }

    public virtual void UpdateTileAt(Point _pos)
    {
        m_boardView.GetTileAt(_pos).SetTile(m_boardView.BoardObj.GetTile(_pos.x, _pos.y).TileObj);
    }

    public virtual void HandleMaxClusterSizeExceeded()
    {
    }

    public virtual void HandleBlockPlacedOnBoard(BlockPlacement _placement)
    {
    }

    public virtual void HandleLineWillBeRemoved(IList<LineInfo> _lines)
    {
    }

    public virtual void HandleLineRemoved(IList<LineInfo> _lines)
    {
    }

    public virtual void HandleClusterRemoved(BoardTileCluster _cluster)
    {
    }

    public virtual void HandleBoardCreated()
    {
    }

    public virtual void HandleBoardSizeChanged(IList<Point> _tiles, IReadOnlyBoard _board)
    {
    }

    public virtual void HandleExtraLifeWillRemoveTiles(IList<Point> _tiles)
    {
    } 

    public virtual void HandleExtraLifeRemovedTiles(IList<Point> _tiles)
    {
    }

    #endregion
}
