/*
 * Drives the board's tile labels and animations. A tile update applies the empty-tile pattern,
 * then defers to an inner cluster-number updater sharing the same board view. Removals spawn
 * overlay copies of colored tiles under the root that shrink and destroy themselves; board
 * creation and resizing scale tiles in shuffled order; extra-life removal makes colored tiles jump
 * in a ripple from the center. Initialize must be called before the handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValleRia.Application;
using ValleRia.Collections;
using UnityEngine;
using ValleRia.Vars;

public class U13BoardViewUpdater : IBoardViewUpdater
{
    /// <summary>
    /// Built with ToNormalString, so only clusters of two or more get a number; Initialize hands it
    /// the same board view.
    /// </summary>
    private ClusterNumBoardViewUpdater m_clusterUpdater;
    private BoardView m_boardView;

    private IBoardPattern m_boardPattern;
    private Transform m_root;
    private GameObject m_tilePrefab;

    public U13BoardViewUpdater(Transform _root, IBoardPattern _boardPattern)
    {
        m_root = _root;
        m_boardPattern = _boardPattern;
        m_clusterUpdater = new ClusterNumBoardViewUpdater(ToNormalString());
    }

    #region implemented members of IBoardViewUpdater

    public void Initialize(BoardView _boardView)
    {
        m_boardView = _boardView;
        // The inner updater needs the view because UpdateTileAt and HandleMaxClusterSizeExceeded
        // forward to it.
        m_clusterUpdater.Initialize(m_boardView);
    }

    public void UpdateTileAt(Point _pos)
    {
        m_boardView.GetTileAt(_pos).SetEmptyTilePattern(m_boardPattern.GetEmptyTilePattern(_pos));
        m_clusterUpdater.UpdateTileAt(_pos);
    }

    public void HandleMaxClusterSizeExceeded()
    {
        m_clusterUpdater.HandleMaxClusterSizeExceeded();
    }

    public void HandleLineWillBeRemoved(IList<LineInfo> _lines)
    {
        foreach (LineInfo lineInfo in _lines)
        {
            // The stagger counter restarts for each line, so lines removed together animate in
            // parallel, and only colored tiles advance it.
            var cnt = 0;
            foreach (BoardTile boardTile in lineInfo.Tiles)
            {
                var tile = m_boardView.GetTileAt(boardTile.Pos);
                if (!ModelConsts.IsColor(tile.BaseType))
                {
                    continue;
                }
                CreateRemovedTileAnim(tile.TileObj, boardTile.Pos, tile.transform, cnt++);
            }
        }
    }

    public void HandleBoardCreated()
    {
        // Only usable tiles animate; they are shuffled with the shared System.Random service, and
        // each tile's place in that order sets its delay.
        var positions = m_boardView.BoardObj.GetUsableTiles().ToList().ConvertAll(tile => tile.Pos);
        var cnt = 0;
        positions = positions.AsEnumerable().GetShuffled(ServicesByType.GetService<System.Random>()).ToList();
        foreach (var pos in positions)
        {
            TileView view = m_boardView.GetTileAt(pos);
            AnimateTileForNewBoard(view, cnt++, positions.Count);
        }
    }

    public void HandleBoardSizeChanged(IList<Point> _tilePositions, IReadOnlyBoard _board)
    {
        // Passed by reference so only tiles that actually animate advance the stagger counter.
        int cnt = 0;
        var list = new List<Point>(_tilePositions);
        list = list.AsEnumerable().GetShuffled(ServicesByType.GetService<System.Random>()).ToList();
		foreach (Point pos in list)
        {
            TileView view = m_boardView.GetTileAt(pos);
            AnimateTileForNewBoardSize(view, _board.GetTile(pos.x, pos.y), ref cnt, _tilePositions.Count);
        }
    }

    public void HandleExtraLifeWillRemoveTiles(IList<Point> _tiles)
    {
        int cnt = 0;
        foreach (Point pos in _tiles)
        {
            TileView tile = m_boardView.GetTileAt(pos);
            if (!ModelConsts.IsColor(tile.BaseType))
            {
                continue;
            }

            CreateRemovedTileAnim(tile.TileObj, pos, tile.transform, cnt++);
        }
    }

    public void HandleExtraLifeRemovedTiles(IList<Point> _tiles)
    {
        var board = m_boardView.BoardObj;
        // These offsets put the board's center at the origin: with 8 columns offsetX is 3.5, so x
        // runs from -3.5 to 3.5.
        var offsetX = (board.Columns - 1) / 2f;
        var offsetY = (board.Rows - 1) / 2f;
        // This is the length of (0.5, 0.5), about 0.707, for any board size, because Columns/2
        // minus (Columns-1)/2 is always 0.5.
        double maxLength = new Vector2(board.Columns / 2f - offsetX, board.Rows / 2f - offsetY).magnitude;
        TimeSpan animDur = ViewConsts.ExtraLifeStompTileAnimDur;
        for (int y = 0; y < board.Rows; ++y)
        {
            for (int x = 0; x < board.Columns; ++x)
            {
                var boardTile = board.GetTile(x, y);
                if (!ModelConsts.IsColor(boardTile.TileObj.BaseType))
                {
                    continue;
                }
                var pos = new Point(x, y);
                var delayFactor = new Vector2(x - offsetX, y - offsetY).magnitude;

                // 1 - cos ranges from 0 to 2, so the noise term adds 0 to 40 ms to the delay
                // below.
                double delayNoise = 1 * (1 - Math.Cos(0.3 * delayFactor * Math.PI));

                var tile = m_boardView.GetTileAt(pos);
				// On an 8 by 8 board, tile (0,0) is about 4.95 from the center: 50 × (4.95 −
				// 0.707) ≈ 212 ms plus 20 × 1.05 noise, about 233 ms; tiles nearer the center
				// start sooner.
				double delayValue = 50 * (delayFactor - maxLength) + 20 * delayNoise;
				TimeSpan delay = TimeSpan.FromMilliseconds(delayValue);
                tile.Jump(10f, animDur, delay);
            }
        }
    }

    public void HandleBlockPlacedOnBoard(BlockPlacement _placement)
    {
    }

    public void HandleLineRemoved(IList<LineInfo> _lines)
    {
    }

    public void HandleClusterRemoved(BoardTileCluster _cluster)
    {
    }

    #endregion

    /// <summary>
    /// Spawns a copy of the tile under m_root at the tile's world position and overlay depth,
    /// shrinks it to zero after a counter-based delay, and destroys it when the tween ends.
    /// </summary>
    private void CreateRemovedTileAnim(Tile _tile, Point _pos, Transform _tileTransform, int _cnt)
    {
        var removedView = ViewFactory.CreateTileView(new BoardTile(_tile, _pos.x, _pos.y), m_root);
        removedView.transform.position = _tileTransform.position;
        removedView.SetDepth(ViewUtils.GetOverlayTileDepth(_pos.x, _pos.y));

        SceneViewUtils.ScaleTo(removedView.transform, removedView.transform.localScale, Vector2.zero, ViewConsts.RemovedTileAnimDur, TimeSpan.FromSeconds((double)ViewUtils.GetRemovedTileAnimDelay(_cnt)), UITweener.Method.EaseOut, () =>
        {
            removedView.Destroy();
        });
    }

    private void AnimateTileForNewBoardSize(TileView _tileView, BoardTile _tile, ref int _cnt, int _totalTiles)
    {
        // Only tiles that become Empty (grow in) or OuterBlock (shrink out) animate; unchanged
        // tiles and other new types return without advancing the counter.
        TileBaseType newBaseType = _tile.TileObj.BaseType;
        TileBaseType oldBaseType = _tileView.TileObj.BaseType;
        if (newBaseType == oldBaseType)
        {
            return;
        }
        if (newBaseType != TileBaseType.Empty && newBaseType != TileBaseType.OuterBlock)
        {
            return;
        }

        // Growing zeroes the view's scale and tweens back to its current scale; shrinking animates
        // an overlay tile built from the old base type.
        bool expand = newBaseType == TileBaseType.Empty;
        if (expand)
        {
            var target = _tileView.transform.localScale;
            var from = Vector3.zero;
            _tileView.transform.localScale = from;
            SceneViewUtils.ScaleTo(_tileView.transform, from, target, ViewConsts.ExpansionTileAnimDur, TimeSpan.FromSeconds((double)ViewUtils.GetTileExpansionDelay(_cnt)), UITweener.Method.EaseOut);
        }
        else
        {
            CreateRemovedTileAnim(new Tile(oldBaseType), _tile.Pos, _tileView.transform, _cnt);
        }
        _cnt = _cnt + 1;
    }

    private void AnimateTileForNewBoard(TileView _tileView, int _cnt, int _totalTiles)
    {
        var target = _tileView.transform.localScale;
        var from = Vector3.zero;
        _tileView.transform.localScale = from;
        SceneViewUtils.ScaleTo(_tileView.transform, from, target, ViewConsts.BoardCreationTileAnimDur, TimeSpan.FromSeconds((double)ViewUtils.GetNewBoardTileDelay(_cnt)), UITweener.Method.EaseOut);
    }

    private GameObject GetTilePrefab()
    {
        if (m_tilePrefab == null)
        {
            m_tilePrefab = ResourceCache.GetResource<GameObject>("prefab:tile");
        }
        return m_tilePrefab;
    }

    private Func<int, string> ToNormalString()
    {
        return (int num) =>
        {
            // Sizes below 2, including the 0 given for non-colored tiles, get no label; 5 becomes
            // "5".
            if (num < 2)
            {
                return string.Empty;
            }
            else
            {
                return num.ToString();
            }
        };
    }

    private Func<int, string> ToRoman()
    {
        return (int num) => ToRoman(num);
    }

    #region Private Methods

    /// <summary>
    /// Builds the numeral greedily by recursion on the largest fitting symbol: 44 gives XL plus
    /// ToRoman(4) = IV, so XLIV; zero or negative gives an empty string.
    /// </summary>
    private string ToRoman(int _num)
    {
        if (_num >= 50)
        {
            return "L" + ToRoman(_num - 50);
        }
        if (_num >= 40)
        {
            return "XL" + ToRoman(_num - 40);
        }
        if (_num >= 10)
        {
            return "X" + ToRoman(_num - 10);
        }
        if (_num >= 9)
        {
            return "IX" + ToRoman(_num - 9);
        }
        if (_num >= 5)
        {
            return "V" + ToRoman(_num - 5);
        }
        if (_num >= 4)
        {
            return "IV" + ToRoman(_num - 4);
        }
        if (_num >= 1)
        {
            return "I" + ToRoman(_num - 1);
        }
        return string.Empty;
    }
    #endregion
}
