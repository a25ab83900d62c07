/*
 * Geometry helpers for blocks: quarter-turn rotation, cloning, comparison, and matching a block
 * against the catalogue of raw shapes. Comparisons render ToIntArray through StringPresenter and
 * compare the text, so tile types and layout both count. Shape comparisons first recolour clones
 * to one type. Rotation changes its argument, so the NewBlock variants clone first, and
 * DeduceShapeAndRotation relies on that change to step a raw shape through its turns.
 */
using System;
using System.Collections.Generic;
using System.Text;

public static class BlockUtils
{
    #region Rotation

    public static Block RotateCW(Block _block, int _rotation)
    {
        for (int i = 0; i < _rotation; i++)
        {
            _block = RotateOnceCW(_block);
        }
        return _block;
    }

    /// <summary>
    /// Tile (x, y) moves to (height - 1 - y, x): each column, read bottom to top, becomes a row,
    /// and empty cells still advance newPosX so gaps are kept. Example: in a 2-wide, 3-high block,
    /// (0, 2) goes to (0, 0) and (1, 0) goes to (2, 1), giving a 3-wide, 2-high block. Only the
    /// base type is carried over.
    /// </summary>
    public static Block RotateOnceCW(Block _block)
    {
        Block newBlock = new Block();
        GridRect dimens = _block.Dimensions;
        int newPosX = 0;
        for (int x = 0; x < dimens.width; x++)
        {
            for (int y = dimens.height - 1; y >= 0; y--)
            {
                BoardTile tile = _block.GetTile(x, y);
                if (tile != null)
                {
                    TileBaseType type = tile.TileObj.BaseType;
                    BoardTile newTile = new BoardTile(new Tile(type), newPosX, x);
                    newBlock.AddTile(newTile);
                }
                newPosX++;
            }
            newPosX = 0;
        }

        // The input block receives the rotated tiles, so callers see it changed even if they
        // ignore the return value.
        _block.ReplaceTiles(newBlock.Tiles);

        return _block;
    }

    public static Block NewBlockWithRotationCW(Block _block, int _rotation)
    {
        Block newBlock = BlockUtils.Clone(_block);
        return BlockUtils.RotateCW(newBlock, _rotation);
    }

    public static Block NewBlockWithRotationOnceCW(Block _block)
    {
        return BlockUtils.NewBlockWithRotationCW(_block, 1);
    }

    /// <summary>
    /// Returns only the three turned copies. The unrotated block is left out, and
    /// BlocksHaveSameShape adds it itself.
    /// </summary>
    public static IList<Block> NewBlocksOfAllRotations(Block _block)
    {
        List<Block> blocks = new List<Block>();
        for (int i = 1; i <= 3; i++)
        {
            blocks.Add(BlockUtils.NewBlockWithRotationCW(_block, i));
        }
        return blocks;
    }

    /// <summary>
    /// True only when a single quarter turn gives the same matrix, tile types included.
    /// </summary>
    public static bool BlockIsPurelySymmetrical(Block _block)
    {
        return BlocksAreIdentical(_block, BlockUtils.NewBlockWithRotationOnceCW(_block));
    }

    #endregion

    #region Equality

    public static bool BlocksAreIdentical(Block _block1, Block _block2)
    {
        string s1 = StringPresenter.GetReadableMatrix(_block1.ToIntArray());
        string s2 = StringPresenter.GetReadableMatrix(_block2.ToIntArray());

        return s1 == s2;
    }

    #endregion

    #region Clone

    public static Block Clone(Block _block)
    {
        Block clone = new Block();
        foreach (BoardTile tile in _block.Tiles)
        {
            TileBaseType type = tile.TileObj.BaseType;
            clone.AddTile(new BoardTile(new Tile(type), tile.X, tile.Y));
        }
        return clone;
    }

    #endregion

    #region to Shape

    /// <summary>
    /// Returns the first entry of ModelConsts.AllShapes that matches under any rotation, ignoring
    /// tile types. Throws NotSupportedException when none does.
    /// </summary>
    public static BlockShape DeduceShape(Block _block)
    {
        foreach (BlockShape shape in ModelConsts.AllShapes)
        {
            Block block = RawBlockFactory.Create(shape);
            if (BlocksHaveSameShape(_block, block)) return shape;
        }
        throw new NotSupportedException();
    }

    /// <summary>
    /// The returned rotation is the number of clockwise turns, tried from 0 to 3, that the raw
    /// shape needed before it matched the block.
    /// </summary>
    public static OrientedBlockShape DeduceShapeAndRotation(Block _block)
    {
        foreach (BlockShape shape in ModelConsts.AllShapes)
        {
            Block clone = BlockUtils.Clone(_block);
            Block block = RawBlockFactory.Create(shape);
            for (int rotation = 0; rotation <= 3; rotation++)
            {
                if (BlocksHaveSameShape(clone, block, false))
                {
                    return new OrientedBlockShape(shape, rotation);
                }
                else
                {
                    // The return value is not needed, since RotateOnceCW turns block in place for
                    // the next iteration.
                    BlockUtils.RotateOnceCW(block);
                }
            }
        }
        throw new NotSupportedException();
    }

    public static bool BlocksHaveSameShape(Block _block1, Block _block2)
    {
        return BlocksHaveSameShape(_block1, _block2, true);
    }

    public static bool BlocksHaveSameShape(Block _block1, Block _block2, bool _includeAllRotations)
    {
        // Cloning leaves the callers' blocks unchanged. Setting every tile to Type1 makes the
        // comparison depend only on which cells are occupied.
        _block1 = BlockUtils.Clone(_block1);
        _block2 = BlockUtils.Clone(_block2);
        _block1.ReplaceAll(TileBaseType.Type1);
        _block2.ReplaceAll(TileBaseType.Type1);
        string cloneStr = StringPresenter.GetReadableMatrix(_block1.ToIntArray());

        List<Block> blocks = new List<Block>();
        blocks.Add(_block2);
        if (_includeAllRotations)
        {
            blocks.AddRange(NewBlocksOfAllRotations(_block2));
        }

        foreach (Block block in blocks)
        {
            string blockStr = StringPresenter.GetReadableMatrix(block.ToIntArray());
            if (blockStr == cloneStr) return true;
        }

        return false;
    }

    #endregion

    #region BlockWithSpaceDividers

    /// <summary>
    /// Builds the matched raw shape in its divider form and applies the same number of turns, so it
    /// lines up with the given block. Throws like DeduceShapeAndRotation when no shape matches.
    /// </summary>
    public static Block CreateBlockWithSpaceDividers(Block _block)
    {
        OrientedBlockShape orientedShape = DeduceShapeAndRotation(_block);
        Block newBlock = RawBlockFactory.CreateWithSpaceDividers(orientedShape.Shape);
        return RotateCW(newBlock, orientedShape.Rotation);
    }

    public static Block CreateBlockWithSpaceDividersOnly(Block _block)
    {
        Block newBlock = CreateBlockWithSpaceDividers(_block);
        RemoveNonSpaceDividers(newBlock);
        return newBlock;
    }

    /// <summary>
    /// Removes each position that holds no tile or a tile that is not a space divider.
    /// </summary>
    public static void RemoveNonSpaceDividers(Block _block)
    {
        foreach (Point pos in _block.TilePositions)
        {
            BoardTile tile = _block.GetTile(pos);
            if (tile == null || !tile.IsSpaceDivider()) _block.RemoveTile(pos);
        }
    }

    #endregion

    #region Utils

    /// <summary>
    /// Produces one string per row, with each value's digits appended in column order. For example,
    /// [[1, 0], [2, 3]] gives "10" and "23".
    /// </summary>
    public static IList<string> To2DStringList(int[,] _intArr)
    {
        IList<string> result = new List<string>();

        for (int y = 0; y < _intArr.GetLength(0); y++)
        {
            StringBuilder line = new StringBuilder();
            for (int x = 0; x < _intArr.GetLength(1); x++)
            {
                int tileType = (int)_intArr.GetValue(y, x);
                line.Append(tileType.ToString());
            }
            result.Add(line.ToString());
        }

        return result;
    }

    #endregion
}
