/*
 * Builds blocks from small text grids, one grid for each BlockShape. GetTable holds the grid for a
 * shape, FromTable turns each character into a tile at its column and row, and ToTable renders a
 * block back to text through BoardUtils.BaseTypeToString. In the grids, spaces and '-' leave a
 * cell without a normal tile. A '-' becomes a SpaceDivider tile only under
 * SpacePolicy.WithDividers, which is the only difference between Create and
 * CreateWithSpaceDividers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class RawBlockFactory
{
    /// <summary>
    /// Decides whether the '-' cells of a table add SpaceDivider tiles or are skipped like spaces.
    /// </summary>
    public enum SpacePolicy
    {
        WithDividers,
        WithoutDividers
    }

    public static Block Create(BlockShape _shape)
    {
        // Dashes are skipped here, so DualDoubleSpaced, for example, yields only its two end
        // tiles, at columns 0 and 3.
        return FromTable(GetTable(_shape), SpacePolicy.WithoutDividers);
    }

    public static Block CreateWithSpaceDividers(BlockShape _shape)
    {
        // Same grid, but each '-' adds a divider. "O--O" gives tiles at x=0 and x=3 plus dividers
        // at x=1 and x=2.
        return FromTable(GetTable(_shape), SpacePolicy.WithDividers);
    }

    /// <summary>
    /// Rows may differ in length and a row of only spaces adds no tiles, because a tile's position
    /// is simply its string index and character index. Each call returns a new list.
    /// </summary>
    public static IList<string> GetTable(BlockShape _shape)
    {
        switch (_shape) {
            case BlockShape.Single:
                return ToList(
                    "O"
                );
            case BlockShape.Double:
                return ToList(
                    "OO"
                );
            case BlockShape.Triple:
                return ToList(
                    "OOO"
                );
            case BlockShape.Quad:
                return ToList(
                    "OOOO"
                );
            case BlockShape.Diagonal:
                return ToList(
                    "O ",
                    " O"
                );
            // The second tile lands at column 2 of row 1, leaving an empty column between the two
            // tiles.
            case BlockShape.DiagonalSpaced:
                return ToList(
                    "O",
                    "  O"
                );
            case BlockShape.DiagonalSpacedInv:
                return ToList(
                    "  O",
                    "O"
                );
            case BlockShape.DiagonalTriple:
                return ToList(
                    "O",
                    " O",
                    "  O"
                );
            // The row of spaces keeps the tiles two rows apart, at (0,0) and (2,2).
            case BlockShape.DiagonalDualSpaced:
                return ToList(
                    "O",
                    "   ",
                    "  O"
                );
            case BlockShape.Corner:
                return ToList(
                    "O",
                    "OO"
                );
            case BlockShape.CornerBig:
                return ToList(
                    "O",
                    "O",
                    "OOO"
                );
            case BlockShape.CornerBigShort:
                return ToList(
                    "O ",
                    "OOO"
                );
            case BlockShape.Square:
                return ToList(
                    "OO",
                    "OO"
                );
            case BlockShape.SquareBig:
                return ToList(
                    "OOO",
                    "OOO",
                    "OOO"
                );
            case BlockShape.SquareBigGapped:
                return ToList(
                    "OOO",
                    "O O",
                    "OOO"
                );
            case BlockShape.Rect:
                return ToList(
                    "OOO",
                    "OOO"
                );
            case BlockShape.Cross:
                return ToList(
                    " O ",
                    "OOO",
                    " O "
                );
            case BlockShape.CrossEmpty:
                return ToList(
                    " O ",
                    "O O",
                    " O "
                );
            case BlockShape.TauShort:
                return ToList(
                    "OOO",
                    " O "
                );
            case BlockShape.Tau:
                return ToList(
                    "OOO",
                    " O ",
                    " O "
                );
            case BlockShape.TauGapped:
                return ToList(
                    "OOO",
                    "   ",
                    " O"
                );
            // The one-space row holds no tile but pushes the lower 'O' to row 2.
            case BlockShape.GammaGapped:
                return ToList(
                    "OO",
                    " ",
                    "O"
                );
            case BlockShape.GammaGappedInv:
                return ToList(
                    "OO",
                    "  ",
                    " O"
                );
            case BlockShape.Angle:
                return ToList(
                    " O ",
                    "O O"
                );
            case BlockShape.TrailingDiagonal:
                return ToList(
                    "O ",
                    " OO"
                );
            case BlockShape.TrailingDiagonalInv:
                return ToList(
                    "  O",
                    "OO"
                );
            // Without dividers this shape has three tiles, at (1,0), (0,2) and (2,2). With
            // dividers the dashes add dividers at (1,1), (1,2) and (1,2)'s neighbour cells marked
            // '-'.
            case BlockShape.TrianglePoints:
                return ToList(
                    " O ",
                    " - ",
                    "O-O"
                );
            case BlockShape.OrthoTrianglePoints:
                // The middle row has no tile, so the three points sit at (0,0), (0,2) and (2,2).
                return ToList(
                    "O ",
                    " ",
                    "O O"
                );
            case BlockShape.DoubleTurn:
                return ToList(
                    "OO",
                    " OO"
                );
            case BlockShape.DoubleTurnInv:
                return ToList(
                    " OO",
                    "OO"
                );
            case BlockShape.Pi:
                return ToList(
                    "OOO",
                    "O O",
                    "O O"
                );
            case BlockShape.PiShort:
                return ToList(
                    "OOO",
                    "O O"
                );
            case BlockShape.PiShortWide:
                return ToList(
                    "OOOO",
                    "O  O"
                );
            case BlockShape.Y:
                return ToList(
                    "O O",
                    "OOO",
                    " O "
                );
            case BlockShape.DualSpaced:
                return ToList(
                    "O O"
                );
            case BlockShape.I:
                return ToList(
                    "OOO",
                    " O ",
                    " O ",
                    "OOO"
                );
            case BlockShape.IShort:
                return ToList(
                    "OOO",
                    " O ",
                    "OOO"
                );
            // Unlike spaces, these dashes become divider tiles when the table is read with
            // WithDividers.
            case BlockShape.DualDoubleSpaced:
                return ToList(
                    "O--O"
                );
            case BlockShape.DualTripleSpaced:
                return ToList(
                    "O---O"
                );
            case BlockShape.ThickAndThinDots:
                return ToList(
                    "OO O"
                );
            case BlockShape.ThickAndThinLines:
                return ToList(
                    "OO O",
                    "OO O"
                );
            case BlockShape.HalfCircle:
                return ToList(
                    " OO",
                    "O  O"
                );
            case BlockShape.X:
                return ToList(
                    "O O",
                    " O ",
                    "O O"
                );
            case BlockShape.XWing:
                return ToList(
                    "O O",
                    " O ",
                    " O ",
                    "O O"
                );
            case BlockShape.SquarePoints:
                return ToList(
                    "O O",
                    "   ",
                    "O O"
                );
            case BlockShape.ParallelLines:
                return ToList(
                    "OO",
                    "  ",
                    "OO"
                );
            case BlockShape.ParallelLinesLong:
                return ToList(
                    "OOO",
                    "   ",
                    "OOO"
                );


        }

        // Any BlockShape value that has no case above throws.
        throw new System.ArgumentOutOfRangeException();
    }

    /// <summary>
    /// Convenience overload for inline rows, as SymmetricPaintingHelper uses it; it always skips
    /// dividers.
    /// </summary>
    public static Block FromTable(params string[] _table)
    {
        return FromTable(_table.ToList(), SpacePolicy.WithoutDividers);
    }

    public static Block FromTable(IList<string> _table, SpacePolicy _policy = SpacePolicy.WithoutDividers)
    {
        Block block = new Block();

        // The row index i is the tile's y and the character index j is its x, so tiles keep their
        // offset from the table's top-left corner.
        for (int i = 0; i < _table.Count; i++) {
            string row = _table[i];
            for (int j = 0; j < row.Length; j++) {
                string tileChar = row[j].ToString();

                char ch = tileChar[0];
                // A character that ModelConsts recognises sets the tile's type.
                if (ModelConsts.IsTileType(ch))
                {
                    block.AddTile(CreateTile(j, i, ModelConsts.CharToTileType(ch)));
                }
                else if (tileChar != " " && tileChar != "-")
                {
                    block.AddTile(CreateTile(j, i));    // Backwards compatibility, uses Type1 by default
                }

                // This check is separate from the tile branches above, which skip '-', so a dash
                // yields a divider under WithDividers and nothing otherwise.
                if (_policy == SpacePolicy.WithDividers && tileChar == "-")
                {
                    block.AddTile(CreateSpaceDeviderTile(j, i));
                }
            }
        }

        return block;
    }

    public static IList<string> ToTable(Block _block)
    {
        IList<string> result = new List<string>();

        // The array is indexed [row, column], so GetLength(0) is the height and GetLength(1) the
        // width.
        TileBaseType[,] types = _block.ToBaseTypeArray();
        for (int y = 0; y < types.GetLength(0); y++) {

            StringBuilder sb = new StringBuilder();
            for (int x = 0; x < types.GetLength(1); x++) {
                TileBaseType type = (TileBaseType)types.GetValue(y, x);
                sb.Append(BoardUtils.BaseTypeToString(type));
            }

            result.Add(sb.ToString());
        }

        return result;
    }

    /// <summary>
    /// Wraps literal rows in a List so that GetTable can return an IList.
    /// </summary>
    public static IList<string> ToList(params string[] _table)
    {
        return _table.ToList();
    }

    static BoardTile CreateTile(int _x, int _y, TileBaseType _type=TileBaseType.Type1) // Backwards compatibility, uses Type1 by default
    {
        // Coordinates are stored exactly as given, with no offset applied.
        return new BoardTile(new Tile(_type), _x, _y);
    }

    static BoardTile CreateSpaceDeviderTile(int _x, int _y)
    {
        // SpaceDivider tiles print as spaces in ToTable, so the '-' is not reproduced.
        return new BoardTile(new Tile(TileBaseType.SpaceDivider), _x, _y);
    }
}
