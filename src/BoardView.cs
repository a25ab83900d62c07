/*
 * Builds one TileView child for each cell of a Board, in row-major order, and relies on that order
 * to map between child index and grid position. Tile refreshes go to the IBoardViewUpdater passed
 * to Init. A click on any tile is passed on as a grid point through onTilePressed. GetNearestTiles
 * compares the screen position of every child with a dragged point, and
 * GetNearestTileWhereBlockFits takes the first of those cells where the board accepts the block.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;


public class BoardView : MonoBehaviour
{
////////////////////////////////////////////////////////////////////////////
////  TYPES                                                             ////
////////////////////////////////////////////////////////////////////////////

	public delegate void OnTilePressed(Point _pos);
	/// <summary>
	/// Raised with the grid position of the clicked tile.
	/// </summary>
	public OnTilePressed onTilePressed;


////////////////////////////////////////////////////////////////////////////
////  DATA MEMBERS                                                      ////
////////////////////////////////////////////////////////////////////////////

	private Board m_board;
    private IBoardViewUpdater m_boardUpdater;


////////////////////////////////////////////////////////////////////////////
////  PUBLIC INTERFACE                                                  ////
////////////////////////////////////////////////////////////////////////////

    public void Init(Board _board, IBoardViewUpdater _boardUpdater, int _depthOffset = 0)
    {
        m_board = _board;
        m_boardUpdater = _boardUpdater;
        BuildBoard(_depthOffset);
    }


    public void Destroy()
    {
        Destroy(this.gameObject);
    }


    public void UpdateAllTiles()
    {
        for (int r = 0; r < m_board.Rows; r++) {
            for (int c = 0; c < m_board.Columns; c++) {
                UpdateTileAt(new Point(c, r));
            }
        }
    }


    public void UpdateTiles(IList<Point> _points)
    {
        foreach (Point p in _points) {
            UpdateTileAt(p);
        }
    }


    public void UpdateTileAt(Point _pos)
    {
        // This view draws nothing itself; every update goes through the updater.
        m_boardUpdater.UpdateTileAt(_pos);
    }


    public Vector2 GetBounds()
    {
        var dimensions = ViewUtils.GetGridDimensions(m_board.Columns, m_board.Rows);
        return new Vector2(dimensions.width, dimensions.height);
    }


    public Board BoardObj
    {
        get { return m_board; }
    }



    public IList<Point> GetNearestTiles(Vector3 _globalPos)
    {
        // Convert it to screen-space
        Vector3 screenPos = UICamera.currentCamera.WorldToScreenPoint(_globalPos);

        var tileNeighbors = new List<Point>();

        // Treats child i as the tile at GetGridPosByIndex(i), which holds only while BuildBoard's
        // tiles are the only children and keep their creation order.
        for (int i = 0; i < this.transform.childCount; i++) {
            var trans = this.transform.GetChild(i);
            Vector3 pos = UICamera.currentCamera.WorldToScreenPoint(trans.position);
            Point gridPos = m_board.GetGridPosByIndex(i);

            // Several tiles can match, because the tolerance applies to each axis separately.
            if (DoPositionsMatch(pos, screenPos)) {
                tileNeighbors.Add(gridPos);
            }
        }
        return tileNeighbors;
    }




    /// Returns -1, -1 if it can't be found anywhere.

    public Point GetNearestTileWhereBlockFits(Vector3 _globalPos, Block _block)
    {
        var matchingNeighbors = GetNearestTiles(_globalPos);

        // Candidates are tried in child order, so the first tile that fits wins, not the closest
        // one.
        foreach (Point p in matchingNeighbors) {
            if (m_board.BlockFits(_block, p.x, p.y)) {
                return p;
            }
        }

        return new Point(-1, -1);
    }



	public TileView GetTileAt(Point _pos)
    {
		// Uses the same mapping between index and position as GetNearestTiles.
		int index = m_board.GetIndexByGridPos(_pos);

		Transform trans = this.transform.GetChild(index);

		if (trans != null) {
			return trans.GetComponent<TileView>();
		}

		return null;
	}


    public IList<TileView> GetAllTiles()
    {
        var list = new List<TileView>();

        for (int row = 0; row < m_board.Rows; row++) {
            for (int col = 0; col < m_board.Columns; col++) {
                list.Add(GetTileAt(new Point(col, row)));
            }
        }

        return list;
    }




////////////////////////////////////////////////////////////////////////////
////  PRIVATE INTERFACE                                                 ////
////////////////////////////////////////////////////////////////////////////


	private bool DoPositionsMatch(Vector3 _stablePos, Vector3 _movingPos)
    {
        // Float-resolution isn't great, so we lower the acceptable range a bit.
        //
        // If we were to use an offset trigger from the true position for the "snapping"
        // physics, then we wouldn't need the hack and could use larger float numbers.
        float multi = ViewConsts.BLOCK_MATCHING_THRESHOLD * ResolutionHelper.GetSizeMultiplierFromXHDPI();
        // Tolerance on each axis is a full tile size times the threshold and the resolution
        // factor; a tile 100 wide with a product of 0.4 allows 40 screen units, and both
        // comparisons are strict.
        float tileWidth  = ViewUtils.TileWidthFull  * multi;
        float tileHeight = ViewUtils.TileHeightFull * multi;

		return (Math.Abs(_stablePos.x - _movingPos.x) < tileWidth) && 
               (Math.Abs(_stablePos.y - _movingPos.y) < tileHeight);
	}



	private void BuildBoard(int _depthOffset)
    {
        float maxX  = ViewUtils.GetGridDimensions(m_board.Columns, m_board.Rows).width  * 0.5f - ViewUtils.TileSize.Width  * 0.5f;
        float maxY  = ViewUtils.GetGridDimensions(m_board.Columns, m_board.Rows).height * 0.5f - ViewUtils.TileSize.Height * 0.5f;

        // Centre offsets: with 4 columns meanCols is 1.5, so columns run from -1.5 to +1.5 tile
        // widths.
        float meanCols = (m_board.Columns - 1) * 0.5f;
        float meanRows = (m_board.Rows    - 1) * 0.5f;


        // Create the initial set of tiles, at the right position
        for (int row = 0; row < m_board.Rows; row++)
        {
            for (int col = 0; col < m_board.Columns; col++)
            {
                // Tiles are created in row-major order, and that order sets each child's index.
                TileView tv = ViewFactory.CreateTileView(m_board.GetTile(col, row), transform);

                float xPos = (col - meanCols) * ViewUtils.TileWidthFull;
                float yPos = -(row - meanRows) * ViewUtils.TileHeightFull; // Y grid coords are flipped from screen coords

                tv.transform.localPosition = new Vector3(xPos, yPos, ViewUtils.GetTileZ(col, row));
                // _depthOffset is added to the depth of every tile on this board.
                tv.SetDepth(ViewUtils.GetTileDepth(col, row) + _depthOffset);

                // Each tile's click goes through OnMouseDown to onTilePressed.
                tv.onClick += OnMouseDown;
            }
        }
	}



    private void OnMouseDown(TileView _tile)
    {
        if (onTilePressed != null) {
            onTilePressed(_tile.Pos);
        }
    }
}
