/*
 * Runs a looping loading animation on a 4 by 4 animated tile board. It draws a random colored
 * block, reveals its tiles in random order, idles, hides them again and starts over with a new
 * block. The loop is a chain of delayed actions in which each step schedules the next, and the
 * pending step is kept in m_currentAction so Destroy can stop it.
 */
using System;
using UnityEngine;
using ValleRia.Actions;

public class LoadingShape
{
	private const int m_width = 4;
	private const int m_height = 4;
	private const int m_minBlockCount = 3;
    private const float s_scale = 0.9f;

    private static TimeSpan s_fadeDelayPerTile = TimeSpan.FromMilliseconds(20);
    private static TimeSpan s_idleDur = TimeSpan.FromSeconds(1.2);

    private IBlockFactory m_blockFactory;
	private IColorFactory m_colorFactory;
    private AnimatedTileBoard m_board;

    private Block m_currentBlock;
    private IAction m_currentAction;
    private Vector2 m_pos;
    private bool m_isFirst = true;

    public LoadingShape(Transform _parent, Vector2 _pos)
	{
		m_colorFactory = new RandomColorFactory();
		IBlockFactory randomFactory = new RandomBlockFactory();
		m_blockFactory = new RandomRotationBlockFactoryDecorator(randomFactory);
        m_board = new AnimatedTileBoard("LoadingShapes", m_width, m_height, _parent, new ViewRect(ViewConsts.ANIM_TILE_WIDTH, ViewConsts.ANIM_TILE_HEIGHT));
        m_board.SetSortingLayer("PanelAlert", 20, 520);
        m_board.SetScale(s_scale);
        m_pos = _pos;
        CreateBlock();
    }

    public void Destroy()
    {
        // Aborting first keeps the pending step from running on a destroyed board.
        if (m_currentAction != null)
        {
            m_currentAction.Abort();
            m_currentAction = null;
        }
        m_board.Destroy();
    }

    private void CreateBlock()
	{
        m_board.Empty();
		m_currentBlock = GetBlock();
        m_board.SetTilePattern(BlockUtils.To2DStringList(m_currentBlock.ToIntArray()));

        FixPosition();

        UndissolveBlock();
        // Cleared after the first block, so only that block skips the reveal animation.
        m_isFirst = false;
    }

    private void UndissolveBlock()
    {
        TimeSpan dur;
        if (m_isFirst)
        {
            dur = s_idleDur;
        }
        else
        {
            m_board.Hide();
            m_board.ShowRandomly(s_fadeDelayPerTile, 1);
            // Waits out every tile's 20 ms stagger plus the idle time; with 10 tiles that is 0.2 +
            // 1.2 = 1.4 s before dissolving.
            dur = TimeSpan.FromSeconds(m_board.TotalTiles * s_fadeDelayPerTile.TotalSeconds + s_idleDur.TotalSeconds);
        }
        m_currentAction = DelayedActions.Execute(DissolveBlock, dur);
    }

    private void DissolveBlock()
    {
        m_board.HideRandomly(s_fadeDelayPerTile, 1);
        var dur = TimeSpan.FromSeconds(m_board.TotalTiles * s_fadeDelayPerTile.TotalSeconds);
        m_currentAction = DelayedActions.Execute(CreateBlock, dur);
    }

    private Block GetBlock()
    {
        Block block = null;
        // Keeps drawing until a block has at least three cells and fits in 4 by 4, so the factory
        // must eventually yield such a block for this to return.
        while (true)
        {
            block = m_blockFactory.CreateNext();
            if (block.Size < m_minBlockCount)
            {
                continue;
            }

            var blockSize = block.Dimensions;
            if (blockSize.width > m_width || blockSize.height > m_height)
            {
                continue;
            }

            break;
        }

        return m_colorFactory.PaintBlock(block);
    }

    private void FixPosition()
    {
        // The offset is a quarter of the spare columns and rows in scaled tile units. A 2-column
        // block on the 4-column board shifts right by 2 * 0.25 * width * 0.9 = 0.45 tile widths,
        // and y moves down by the same rule.
        var normalVec = new ViewRect(m_board.Columns - m_currentBlock.Columns, m_board.Rows - m_currentBlock.Rows);
        var offsetVec = new ViewRect(normalVec.width * 0.5f * 0.5f * ViewConsts.ANIM_TILE_WIDTH * s_scale,
                                     normalVec.height * 0.5f * 0.5f * ViewConsts.ANIM_TILE_HEIGHT * s_scale);
        m_board.SetPosition(m_pos.x + offsetVec.width, m_pos.y - offsetVec.height);
    }
}
