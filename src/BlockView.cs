/*
 * Draws a Block model as TileView children centred on this object, lets the player rotate it by
 * clicking and moves it up and enlarges it while it is dragged. Init must run first: it stores the
 * block and the handler, then calls Build. Build creates tiles for the block's cells, plus
 * optional space dividers and cluster-size labels, and then sizes the box collider.
 * RotateAndRebuild rotates the model in place, deletes the children, builds them again and then
 * tells the handler. The public InputDelegate fields are raised around clicks and drags, and
 * Destroy clears them.
 */
using UnityEngine;
using System.Collections;
using ValleRia.Application;
using System.Collections.Generic;


public class BlockView : MonoBehaviour
{
////////////////////////////////////////////////////////////////////////////
////  TYPES                                                             ////
////////////////////////////////////////////////////////////////////////////

    public delegate void InputDelegate(BlockView _view);


////////////////////////////////////////////////////////////////////////////
//// DATA MEMBERS                                                       /////
////////////////////////////////////////////////////////////////////////////


    private Block m_block;
    /// <summary>
    /// When true, Build adds the divider tiles taken from
    /// BlockUtils.CreateBlockWithSpaceDividersOnly.
    /// </summary>
    private bool m_showSpaces;
    private bool m_showClusterInfo;
    private bool m_allowRotation;
    /// <summary>
    /// Always this object's own transform, and every child is treated as a tile view.
    /// </summary>
    private Transform m_tileContainer;
    private IBlockViewHandler m_handler;
    public InputDelegate onRotate;
    public InputDelegate onWillStartDragging;
    public InputDelegate onStartedDragging;
    public InputDelegate onStopDragging;

    private static ViewRect s_colliderSize = new ViewRect(480, 320);  // unscaled width of square block when tile pieces are gone
    /// <summary>
    /// Added to the local position when a drag starts.
    /// </summary>
    private static Vector2 s_dragOffset = new Vector2(0, 120f);




////////////////////////////////////////////////////////////////////////////
//// PUBLIC INTERFACE                                                   /////
////////////////////////////////////////////////////////////////////////////

    public void Init(Block _block, IBlockViewHandler _handler, bool _showSpaces, bool _showClusterNum, bool _allowRotation)
    {
        m_block = _block;
        m_handler = _handler;
        m_showSpaces = _showSpaces;
        m_showClusterInfo = _showClusterNum;
        m_allowRotation = _allowRotation;
        m_tileContainer = this.transform;
        Build();

        // Disable rotation if the block is symmetrical, 
        // or we were explicitly disallowed to rotate
        if (!m_allowRotation || BlockUtils.BlockIsPurelySymmetrical(this.BlockObj)) {
            this.GetComponent<UIButton>().enabled = false;
        }
    }


    public Block BlockObj { 
        get { return m_block; } 
    }


    public void Destroy()
    {
        // Clears all listeners before destroying the object.
        onRotate = null;
        onWillStartDragging = null;
        onStartedDragging = null;
        onStopDragging = null;

        Destroy(this.gameObject);
    }


    public ViewRect Dimensions
    {
        get { return ViewUtils.GetGridDimensions(m_block.Dimensions); }
    }


    public void HideSpaces()
    {
        foreach (TileView tileView in GetTiles()) {
            // Only divider tiles are toggled; the block's own tiles keep their state.
            if (tileView.IsSpaceDivider()) {
                tileView.gameObject.SetActive(false);
            }
        }
    }


    public void ShowSpaces()
    {
        foreach (TileView tileView in GetTiles()) {
            if (tileView.IsSpaceDivider()) {
                tileView.gameObject.SetActive(true);
            }
        }
    }


    public void Blink(int _times)
    {
        // Runs as a coroutine on this object, so it stops if the object is deactivated or
        // destroyed.
        StartCoroutine(DoBlink(_times));
    }



    public void SetOpacity(float _percentFactor)
    {
        foreach (TileView tileView in GetTiles()) {
            tileView.SetOpacity(_percentFactor);
        }
    }



    public void SetDepthStartingAt(int _startingDepth)
    {
        for (int i = 0; i < m_tileContainer.childCount; i++) {
            // Depth follows child order: the child at index i gets _startingDepth + i. Every child
            // is expected to carry a TileView.
            m_tileContainer.GetChild(i).GetComponent<TileView>().SetDepth(_startingDepth + i);
        }
    }


    public void EnableTouch()
    {
        this.GetComponent<BoxCollider2D>().enabled = true;
    }

    public void DisableTouch()
    {
        this.GetComponent<BoxCollider2D>().enabled = false;
    }



////////////////////////////////////////////////////////////////////////////
//// PRIVATE INTERFACE                                                  /////
////////////////////////////////////////////////////////////////////////////


    private void Build()
    {
        foreach (BoardTile boardTile in m_block.Tiles) {
            // Null cells in the block get no view.
            if (boardTile == null) {
                continue;
            }

            BuildTile(boardTile);
        }

        // Show spaces if allowed
        if (m_showSpaces) {
            var spacerBlock = BlockUtils.CreateBlockWithSpaceDividersOnly(m_block);

            foreach (BoardTile spaceTile in spacerBlock.Tiles) {
                BuildTile(spaceTile);
            }
        }

        // Show cluster info if allowed
        if (m_showClusterInfo) {
            ShowClusterInfo();
        }

        // Update the collider size to mimic the width of the underlying
        // square-sized block if it was all there.
        UpdateCollider();
    }



    private TileView BuildTile(BoardTile _boardTile)
    {
        TileView blockUnit = ViewFactory.CreateTileView(_boardTile, m_tileContainer);
        blockUnit.UseLargeCollider();

        float width  = ViewUtils.TileWidthFull  * 1;
        float height = ViewUtils.TileHeightFull * 1;

        blockUnit.transform.localScale = new Vector2(1, 1);

        // Tiles sit one full tile apart, with grid y flipped so row 0 is at the top, and z set 5
        // units below the tile's own z value.
        Vector3 position = new Vector3(
            _boardTile.X * width, 
           -_boardTile.Y * height,
           -5 + ViewUtils.GetTileZ(_boardTile.X, _boardTile.Y)
        );

        // Centres the block on its origin: with 3 columns, x 0 moves to -width and x 2 to +width.
        position.x -= width  * (m_block.Columns - 1) / 2f;
        position.y += height * (m_block.Rows    - 1) / 2f;

        blockUnit.transform.localPosition = position;

        // The offset of 500 puts block tiles above the depth ViewUtils.GetTileDepth gives for the
        // same cell.
        blockUnit.SetDepth(500 + ViewUtils.GetTileDepth(_boardTile.X, _boardTile.Y));
        blockUnit.SetTextSortingLayer("Block");
        blockUnit.SetTextDepth(16);
        // Single tiles take no touch input; EnableTouch and DisableTouch act on the block's own
        // collider.
        blockUnit.DisableTouch();

        return blockUnit;
    }


    private void ShowClusterInfo()
    {
        if (!m_showClusterInfo) {
            return;
        }

        foreach (TileView tileView in GetTiles()) {
            var boardTile = m_block.GetTile(tileView.Pos);

            // Views with no model tile at their position get no label.
            if (boardTile == null) {
                continue;
            }

            int clusterSize = m_block.GetClusterAt(boardTile.Pos).Count;

            // Only colour tiles show a count, and only for clusters of 2 or more: a 3-tile cluster
            // shows "3", while single tiles and non-colour tiles show an empty label.
            if (!ModelConsts.IsColor(boardTile.TileObj.BaseType)) {
                clusterSize = 0;
            }

            var msg      = (clusterSize < 2) ? string.Empty : clusterSize.ToString();
            tileView.SetText(msg);
        }
    }



    public void RotateAndRebuild()
    {
        SoundMgr.Play("BlockRotated");
        // Rotates the shared model itself, so every holder of m_block sees the new orientation.
        BlockUtils.RotateOnceCW(m_block);
        RemoveTiles();
        Build();
        m_handler.OnBlockDidRotate(this);
    }



    private void UpdateCollider()
    {
        var col = this.GetComponent<BoxCollider2D>();
        col.size = new Vector2(s_colliderSize.width, s_colliderSize.height);
    }


    private void RemoveTiles()
    {
        foreach (TileView bu in GetTiles()) {
            Destroy(bu.gameObject);
        }
    }


    private void ScaleUp()
    {
        // Doubles each child's scale and its x and y position so the block grows about its centre;
        // ScaleDown halves them again.
        for (int i = 0; i < m_tileContainer.childCount; i++) {
            m_tileContainer.GetChild(i).localScale = new Vector2(2, 2);

            Vector3 pos = m_tileContainer.GetChild(i).localPosition;
            pos.x *= 2;
            pos.y *= 2;
            m_tileContainer.GetChild(i).localPosition = pos;
        }
    }


    private void ScaleDown()
    {
        for (int i = 0; i < m_tileContainer.childCount; i++) {
            m_tileContainer.GetChild(i).localScale = new Vector2(1, 1);

            Vector3 pos = m_tileContainer.GetChild(i).localPosition;
            pos.x *= 0.5f;
            pos.y *= 0.5f;
            m_tileContainer.GetChild(i).localPosition = pos;
        }
    }



    public IList<TileView> GetTiles()
    {
        var tiles = new List<TileView>();

        for (int i = 0; i < m_tileContainer.childCount; i++) {
            var tileObj  = m_tileContainer.GetChild(i);
            var tileView = tileObj.GetComponent<TileView>();

            if (tileView != null) {
                tiles.Add(tileView);
            }
        }

        return tiles;
    }


    public void SetDepth(int _order)
    {
        // The panel order is one below _order, while tile text uses _order itself.
        this.GetComponent<UIPanel>().sortingOrder = _order - 1;

        foreach (TileView tileView in GetTiles()) {
            tileView.SetTextDepth(_order);
        }
    }


    // -----------------
    // Input Handling
    // -----------------

    public void OnBlockClicked()
    {
        // The rotation happens before onRotate fires, so listeners see the rotated block.
        RotateAndRebuild();

        if (onRotate != null) {
            onRotate(this);
        }
    }


    private void OnDragStart()
    {
        // onWillStartDragging fires before depth, scale and position change, and onStartedDragging
        // fires after.
        if (onWillStartDragging != null) {
            onWillStartDragging(this);
        }

        SetDepth(ViewConsts.TILE_SORT_ORDER_DRAGGING);

        ScaleUp();
        // m_tileContainer is this object's transform, so the whole block moves up by the drag
        // offset.
        m_tileContainer.localPosition += new Vector3(s_dragOffset.x, s_dragOffset.y);

        if (onStartedDragging != null) {
            onStartedDragging(this);
        }
    }


    private void OnDragEnd()
    {
        SetDepth(ViewConsts.TILE_SORT_ORDER_NORMAL);
        ScaleDown();

        if (onStopDragging != null) {
            onStopDragging(this);
        }
    }


    // -----------------
    // Animation
    // -----------------



    private IEnumerator DoBlink(int _times)
    {
        // Flash it in and out a couple of times:
        while (--_times >= 0)
        {
            // Each pass hides the tiles for 0.4 s and then shows them at half scale for 0.4 s;
            // _times 3 takes 2.4 s and leaves the container at 0.5 scale, and _times of 0 or less
            // does nothing.
            m_tileContainer.localScale = new Vector2(0, 0);
            yield return new WaitForSeconds(0.4f);
            m_tileContainer.localScale = new Vector2(0.5f, 0.5f);
            yield return new WaitForSeconds(0.4f);
        }
    }
}
