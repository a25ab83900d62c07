/*
 * Keeps a grid of BoardTile models and a matching grid of AnimTileView objects under one display
 * object, and animates those views as a group. Both grids are indexed [row, column], so every
 * accessor swaps its (x, y) arguments into (y, x). SetTilePattern, SetTile and Empty change only
 * the models. Views are created, retyped or destroyed only when the private UpdateAll runs at the
 * end of SetTilePattern. The random show and hide animations schedule TickHelper timeouts and keep
 * them in a list, so Destroy can cancel any that are still pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ValleRia.Application;
using ValleRia.Collections;
using ValleRia.Tick;


public class AnimatedTileBoard : ITileGrid
{
    /// <summary>
    /// Model tiles indexed [row, column]; a null slot means the cell has no tile.
    /// </summary>
    private BoardTile[,]     m_tiles;
    /// <summary>
    /// Views parallel to m_tiles; CreateTileView fills a slot, and only UpdateAll clears it, when
    /// the matching model slot is null.
    /// </summary>
    private AnimTileView[,]  m_tileViews;
    private GameObject       m_view;
    /// <summary>
    /// Timeouts from SetVisibleRandomly that have not fired yet; each one removes itself when it
    /// runs.
    /// </summary>
    private IList<TickReceiver> m_timeouts;
    /// <summary>
    /// Used by UpdateAll for layout; adjacent views end up half a tile width or height apart.
    /// </summary>
    private ViewRect         m_tileSize;


    // -------------
    // --- Setup ---
    // -------------

    public AnimatedTileBoard(string _name, int _rows, int _columns, Transform _parent, ViewRect _tileSize)
    {
        m_tileSize = _tileSize;
        InitWithDimensions(_rows, _columns);
        m_view = ViewFactory.CreateAnimTileDisplay(_name, _parent);
        m_timeouts = new List<TickReceiver>();
    }

    public void Destroy()
    {
        // Cancels only the pending timeouts; the display object and the tile views are left in
        // place.
        foreach (TickReceiver timeout in m_timeouts) {
            TickHelper.RemoveReceiver(timeout);
        }
    }

    private void InitWithDimensions(int _rows, int _columns)
    {
        // Both arrays are sized once here; no later call resizes the board.
        m_tiles    = new BoardTile[_rows, _columns];
        m_tileViews = new AnimTileView[_rows, _columns];

        for (int i = 0; i < _rows; i++) {
            for (int j = 0; j < _columns; j++) {
                m_tiles.SetValue(null, i, j);
                m_tileViews.SetValue(null, i, j);
            }
        }
    }


    // -------------
    // --- Tiles ---
    // -------------

    public void Empty()
    {
        // Clears the models only; the views stay on screen until UpdateAll runs at the end of the
        // next SetTilePattern call.
        for (int row = 0; row < Rows; row++) {
            for (int col = 0; col < Columns; col++) {
                m_tiles.SetValue(null, row, col);
            }
        }
    }


    public void SetTilePattern(params string[] _table)
    {
        SetTilePattern(_table.ToList());
    }


    /**
     * Read a list of strings and their positions and set those positions to be 
     * tiles of the specified type.
     */
    public void SetTilePattern(IList<string> _table)
    {
        // Each string is one row (y) and each character one column (x); the row "1 2" sets type 1
        // at x 0, skips x 1 and sets type 2 at x 2. Cells marked by a space or "0", and cells the
        // pattern does not reach, keep any tile they already had.
        for (int y = 0; y < _table.Count; y++)
        {
            var rowData = _table[y];

            for (int x = 0; x < rowData.Length; x++)
            {
                var tileType = rowData[x].ToString();

                if (tileType == " " || tileType == "0")
                {
                    continue;
                }

                try {
                    // A non-digit character makes Convert.ToInt32 throw, and a cell outside the
                    // board makes SetValue throw; either way the error is logged, that cell is
                    // skipped and the rest of the pattern still loads.
                    int typeInt = Convert.ToInt32(tileType);
                    var type    = (TileBaseType)typeInt;
                    SetTile(x, y, type);
                }
                catch (Exception e) {
                    SWLogger.Error("Exception while create patterned tile board, at (x: " + x + ", y: " + y + ") -> " + e);
                }
            }
        }

        // Brings the views in line with the models, including cells cleared earlier by Empty.
        UpdateAll();
    }


    public void SetTile(int _x, int _y, TileBaseType _type)
    {
        // Replaces any tile already in the cell but leaves its view alone; the change shows only
        // after UpdateAll.
        m_tiles.SetValue(new BoardTile(new Tile(_type), _x, _y), _y, _x);
    }


    /// <summary>
    /// Retypes every existing tile and its view in one pass; empty cells stay empty and no views
    /// are created.
    /// </summary>
    public void SetTileType(TileBaseType _type)
    {
        for (int y = 0; y < Rows; y++)
        {
            for (int x = 0; x < Columns; x++)
            {
                BoardTile tile = GetTile(x, y);

                if (tile == null)
                {
                    continue;
                }

                tile.TileObj.BaseType = _type;
                
                AnimTileView tileView = GetTileView(x, y);

                if (tileView == null)
                {
                    continue;
                }

                tileView.SetType(_type);
            }
        }
    }


    public BoardTile GetTile(int _x, int _y)
    {
        try {
            // Out-of-range coordinates throw from Array.GetValue, and the catch only rethrows, so
            // callers still get the exception.
            return m_tiles.GetValue(_y, _x) as BoardTile;
        }
        catch (Exception) {
            throw;
        }
    }

    public BoardTile GetTile(Point _pos)
    {
        return GetTile(_pos.x, _pos.y);
    }


    public BoardTileCluster GetClusterAt(Point _pos)
    {
        return TileGridUtils.GetClusterAt(this, _pos);
    }

    public BoardTileCluster GetClusterAt(int _x, int _y)
    {
        return TileGridUtils.GetClusterAt(this, _x, _y);
    }

    public IList<BoardTileCluster> GetAllClusters()
    {
        return TileGridUtils.GetAllClusters(this);
    }


    public GridRect Dimensions
    {
        // Passes the column count first, then the row count.
        get { return new GridRect(Columns, Rows); }
    }


    public int Rows
    {
        // Dimension 0 of the [row, column] array is the row count.
        get { return m_tiles.GetLength(0); }
    }


    public int Columns
    {
        get { return m_tiles.GetLength(1); }
    }


    public IList<BoardTile> Tiles
    {
        get {
            // Row-major list of Rows × Columns entries, with null for each empty cell.
            var list = new List<BoardTile>();

            for (int y = 0; y < Rows; y++)
            {
                for (int x = 0; x < Columns; x++)
                {
                    list.Add(GetTile(x, y));
                }
            }

            return list;
        }
    }



    public IList<AnimTileView> GetRowTiles(int _row)
    {
        var tileSet = new List<AnimTileView>();

        // An out-of-range row gives an empty list rather than an exception; inside the range,
        // missing views appear as null entries.
        if (_row < 0 || _row >= Rows)
        {
            return tileSet;
        }

        for (int col = 0; col < Columns; col++)
        {
            tileSet.Add(GetTileView(col, _row));
        }

        return tileSet;
    }


    public IList<AnimTileView> GetColumnTiles(int _col)
    {
        var tileSet = new List<AnimTileView>();

        if (_col < 0 || _col >= Columns)
        {
            return tileSet;
        }

        for (int row = 0; row < Rows; row++)
        {
            tileSet.Add(GetTileView(_col, row));
        }

        return tileSet;
    }



    /// <summary>
    /// Unlike GetColumnTiles, this leaves out empty cells, so the list can be shorter than Rows.
    /// </summary>
    public IList<AnimTileView> GetExistingColumnTiles(int _col)
    {
        var tileSet = new List<AnimTileView>();

        if (_col < 0 || _col >= Columns)
        {
            return tileSet;
        }

        for (int row = 0; row < Rows; row++)
        {
            var tile = GetTileView(_col, row);

            if (tile == null)
            {
                continue;
            }

            tileSet.Add(tile);
        }

        return tileSet;
    }



    public int[,] ToIntArray()
    {
        return TileGridUtils.ToArray(this);
    }



    // ---------------
    // --- ANIMATE ---
    // ---------------

    public void SetScale(float _scale)
    {
        // Z scale stays 1, so only the 2D size changes.
        m_view.transform.localScale = new Vector3(_scale, _scale, 1f);
    }


    public void SetPosition(float _x, float _y)
    {
        // Assigning a Vector2 sets the z of the local position to 0.
        m_view.transform.localPosition = new Vector2(_x, _y);
    }


    public void SetPositionAnimated(Vector2 _pos, TimeSpan _dur, UITweener.Method _tween)
    {
        // Moves from the current local position, with no delay.
        SceneViewUtils.MoveTo(m_view.transform, m_view.transform.localPosition, _pos, _dur, TimeSpan.Zero, _tween);
    }


    public void SetSortingLayer(string _layer, int _order, int _depth)
    {
        UIPanel panel = m_view.transform.GetComponent<UIPanel>();
        panel.sortingLayerName = _layer;
        panel.useSortingOrder = true;
        panel.sortingOrder = _order;
        panel.depth = _depth;
    }


    public void SetHeight(float _height)
    {
        foreach (AnimTileView tileView in AllTileViews)
        {
            tileView.SetHeightInstantly(_height);
        }
    }


    /// <summary>
    /// Sets alpha to 0 but leaves the objects active; Hide deactivates them instead.
    /// </summary>
    public void MakeInvisible()
    {
        foreach (AnimTileView tileView in AllTileViews)
        {
            tileView.GetComponent<UIWidget>().alpha = 0;
        }
    }


    public void MakeVisible()
    {
        foreach (AnimTileView tileView in AllTileViews)
        {
            tileView.GetComponent<UIWidget>().alpha = 1.0f;
        }
    }


    public void Hide()
    {
        foreach (AnimTileView tileView in AllTileViews)
        {
            tileView.gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        foreach (AnimTileView tileView in AllTileViews)
        {
            tileView.gameObject.SetActive(true);
        }
    }



    public int TotalTiles
    {
        // Counts existing views, not model tiles, so the two counts can differ until UpdateAll
        // runs.
        get { return AllTileViews.Count; }
    }



    public void FadeIn(TimeSpan _dur, TimeSpan _delayPerTile)
    {
        float multiplier = 0f;

        foreach (AnimTileView tile in AllTileViews.GetShuffled(RandomObj))
        {
            SceneViewUtils.FadeIn(tile.transform, _dur, TimeSpan.FromSeconds(_delayPerTile.TotalSeconds * multiplier));
            // Tiles start in shuffled order, each 0.5 × _delayPerTile after the previous one; with
            // a 0.2 s delay the starts are 0, 0.1, 0.2 s and so on.
            multiplier += 0.5f;
        }
    }



    public void FadeOut(TimeSpan _dur, TimeSpan _delayPerTile)
    {
        int multiplier = 0;

        foreach (AnimTileView tile in this.AllTileViews)
        {
            // Reactivates each view before fading it, so hidden tiles are visible while they fade;
            // tiles go in row-major order, one full _delayPerTile apart.
            tile.gameObject.SetActive(true);
            SceneViewUtils.FadeOut(tile.transform, _dur, TimeSpan.FromSeconds(_delayPerTile.TotalSeconds * multiplier++));
        }
    }



    public void ShowRandomly(TimeSpan _delayPerTile, int _tilesPerStep = 1)
    {
        SetVisibleRandomly (_delayPerTile, _visible: true, _tilesPerStep: _tilesPerStep);
    }


    public void HideRandomly(TimeSpan _delayPerTile, int _tilesPerStep = 1)
    {
        SetVisibleRandomly (_delayPerTile, _visible: false, _tilesPerStep: _tilesPerStep);
    }


    private void SetVisibleRandomly(TimeSpan _delayPerTile, bool _visible, int _tilesPerStep = 1)
    {
        float multiplier = 0f;
        // Tiles are spaced _delayPerTile / _tilesPerStep apart; with 0.3 s and 3 per step the
        // delays are 0, 0.1, 0.2, 0.3 s, so about three tiles change in each _delayPerTile.
        float increment = 1f / _tilesPerStep;

        foreach (AnimTileView tile in AllTileViews.GetShuffled(RandomObj))
        {
            // Declared before it is assigned so the callback can refer to its own receiver and
            // remove it from m_timeouts when it fires.
            TickReceiver timeout = null;
            timeout = TickHelper.SetTimeout((float)_delayPerTile.TotalSeconds * multiplier, (dt) => {
                tile.gameObject.SetActive(_visible);
                m_timeouts.Remove(timeout);
            });
            m_timeouts.Add(timeout);

            multiplier += increment;
        }
    }



    // -------------
    // --- Tiles ---
    // -------------

    public AnimTileView GetTileView(int _x, int _y)
    {
        return m_tileViews.GetValue(_y, _x) as AnimTileView;
    }


    public AnimTileView GetTileView(Point _pos)
    {
        return m_tileViews.GetValue(_pos.y, _pos.x) as AnimTileView;
    }


    public IList<AnimTileView> AllTileViews
    {
        get {
            // Row-major list of the views that exist, skipping empty cells; each access builds a
            // new list.
            var tiles = new List<AnimTileView>();

            for (int row = 0; row < Rows; row++) {
                for (int col = 0; col < Columns; col++) {
                    var tile = GetTileView(col, row);

                    if (tile == null) {
                        continue;
                    }

                    tiles.Add(tile);
                }
            }

            return tiles;
        }
    }



    private void UpdateAll()
    {
        // Centre offsets that place the middle of the board at the display origin.
        float meanCols = (Columns - 1) * 0.5f;
        float meanRows = (Rows - 1) * 0.5f;

        for (int row = 0; row < Rows; row++)
        {
            for (int col = 0; col < Columns; col++)
            {
                var tile = GetTile(col, row);

                if (tile == null)
                {
                    // Make sure it's removed from the display
                    var tileView = GetTileView(col, row);

                    if (tileView != null)
                    {
                        GameObject.Destroy(tileView.gameObject);
                        m_tileViews.SetValue(null, row, col);
                    }

                    continue;
                }

                var tileView2 = GetTileView(col, row);

                if (tileView2 == null)
                {
                    // We have a tile in the board, but no representation for it.
                    tileView2 = CreateTileView(tile);

                    // Example: 3 columns with a tile width of 100 give meanCols 1, so columns 0, 1
                    // and 2 sit at x -50, 0 and 50.
                    float xPos = (tile.X - meanCols) * m_tileSize.width  * 0.5f;
                    float yPos = -(tile.Y - meanRows) * m_tileSize.height * 0.5f; // Y grid coords are flipped from screen coords

                    tileView2.transform.localPosition = new Vector2(xPos, yPos);
                    // Later rows draw over earlier ones; depths stay distinct only while Columns
                    // is below 100.
                    tileView2.SetDepth(row * 100 + col);
                }

                // Existing views are retyped here but never moved.
                tileView2.SetType(tile.TileObj.BaseType);
            }
        }
    }



    private AnimTileView CreateTileView(BoardTile _boardTile, float _height = 0f)
    {
        var tileView = ViewFactory.CreateAnimTileView(_boardTile.TileObj.BaseType, _boardTile.Pos, _height, m_view.transform);
        // Registers the new view in the grid so later lookups and UpdateAll can find it.
        m_tileViews.SetValue(tileView, _boardTile.Y, _boardTile.X);
        return tileView;
    }



    // -------------
    // --- Utils ---
    // -------------

    private System.Random RandomObj
    {
        get
        {
            // Looked up from the service registry on every access.
            return ServicesByType.GetService<System.Random>();
        }
    }



    public override string ToString()
    {
        return StringPresenter.GetReadableMatrix(ToIntArray());
    }
}
