/*
 * For each BlockShape, returns a list of small blocks built with RawBlockFactory.FromTable, each a
 * fixed pattern of tiles placed relative to the top-left of its table. The tables are read like
 * GetTable's shape grids: spaces leave cells empty, rows may be ragged, and an empty string adds
 * no tiles but moves later rows down by one. Many patterns are a row, column or corner pair of the
 * matching shape's grid in RawBlockFactory.GetTable. Tau, for example, returns its "OOO" top row
 * and its " O " stem.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class SymmetricPaintingHelper
{
    public static List<Block> GetBlocks(BlockShape _shape)
    {
        switch (_shape) {
            //SYMMETRIC
            case BlockShape.Single:
                // Single gets an empty list, so a caller looping over the result does nothing for
                // it.
                return FromBlocks();
            case BlockShape.Double:
                // A single tile at (0,0). Diagonal, DiagonalSpaced, DiagonalDualSpaced,
                // DualSpaced, DualDoubleSpaced and DualTripleSpaced return the same one-tile
                // pattern.
                return FromBlocks(
                    RawBlockFactory.FromTable("O")
                );

            case BlockShape.Triple:
                return FromBlocks(
                    RawBlockFactory.FromTable("O"),
                    RawBlockFactory.FromTable("OO")
                );
            // The third block, "O  O", puts tiles at columns 0 and 3, the two ends of the
            // four-wide Quad row.
            case BlockShape.Quad:
                return FromBlocks(
                    RawBlockFactory.FromTable("O"),
                    RawBlockFactory.FromTable("OO"),
                    RawBlockFactory.FromTable("O  O")
                );
            case BlockShape.Diagonal:
                return FromBlocks(
                    RawBlockFactory.FromTable("O")
                );
            // The third block's blank middle row keeps its tiles at (0,0) and (2,2), the ends of
            // the three-step diagonal.
            case BlockShape.DiagonalTriple:
                return FromBlocks(
                    RawBlockFactory.FromTable("O"),
                    RawBlockFactory.FromTable("O", " O"),
                    RawBlockFactory.FromTable("O  ", "   ", "  O")
                );

            case BlockShape.DiagonalDualSpaced:
                return FromBlocks(
                    RawBlockFactory.FromTable("O")
                );
            // The empty first row puts the second block's tile at (0,1). The third block is the
            // diagonal pair (0,0) and (1,1).
            case BlockShape.Corner:
                return FromBlocks(
                    RawBlockFactory.FromTable("O"),
                    RawBlockFactory.FromTable("", "O"),
                    RawBlockFactory.FromTable("O ", " O")
                );
            // Four blocks: (0,0) with (2,2); (0,1) with (1,2); (0,2) alone; and the full left
            // column (0,0), (0,1), (0,2). Every pattern has a tile in column 0 or row 2, the two
            // arms of the CornerBig grid.
            case BlockShape.CornerBig:
                return FromBlocks(
                    RawBlockFactory.FromTable("O  ", "   ", "  O"),
                    RawBlockFactory.FromTable("   ", "O  ", " O "),
                    RawBlockFactory.FromTable("   ", "   ", "O  "),
                    RawBlockFactory.FromTable("O  ", "O  ", "O  ")
                );
            // The second block's blank first row moves "OOO" down to row 1, the long lower row of
            // CornerBigShort.
            case BlockShape.CornerBigShort:
                return FromBlocks(
                    RawBlockFactory.FromTable("O  ", "O  "),
                    RawBlockFactory.FromTable("   ", "OOO")
                );
            case BlockShape.Square:
                return FromBlocks(
                    RawBlockFactory.FromTable("OO"),
                    RawBlockFactory.FromTable("O ", " O")
                );
            // Nine patterns, more than in any other case, all inside the 3x3 square. The fifth is
            // the centre (1,1) alone, and the last is the four corners plus the centre.
            case BlockShape.SquareBig:
                return FromBlocks(
                    RawBlockFactory.FromTable("OOO"),
                    RawBlockFactory.FromTable("O O", "O O", "O O"),
                    RawBlockFactory.FromTable("O O", " O "),
                    RawBlockFactory.FromTable("O  ", "   ", "  O"),
                    RawBlockFactory.FromTable("   ", " O ", "   "),
                    RawBlockFactory.FromTable(" O "),
                    RawBlockFactory.FromTable("O  "),
                    RawBlockFactory.FromTable("O  ", " O ", "  O"),
                    RawBlockFactory.FromTable("O O", " O ", "O O")
                );
            // No pattern here includes the centre (1,1), which is the gap in GetTable's "O O"
            // middle row.
            case BlockShape.SquareBigGapped:
                return FromBlocks(
                    RawBlockFactory.FromTable("OOO"),
                    RawBlockFactory.FromTable("O O", "O O"),
                    RawBlockFactory.FromTable("O O"),
                    RawBlockFactory.FromTable(" O "),
                    RawBlockFactory.FromTable("O  "),
                    RawBlockFactory.FromTable("O  ", "   ", "  O"),
                    RawBlockFactory.FromTable("O O", "   ", "O O")
                );
            // Every tile falls within the 3x2 Rect grid. The last block takes both end columns of
            // both rows.
            case BlockShape.Rect:
                return FromBlocks(
                    RawBlockFactory.FromTable("OOO"),
                    RawBlockFactory.FromTable("O O"),
                    RawBlockFactory.FromTable(" O "),
                    RawBlockFactory.FromTable("O O", "O O")
                );

            // Each table starts with a blank row, so all tiles sit in row 1, the Cross grid's full
            // "OOO" row. The last block is (0,1) and (1,1).
            case BlockShape.Cross:
                return FromBlocks(
                    RawBlockFactory.FromTable("   ", "OOO"),
                    RawBlockFactory.FromTable("   ", " O "),
                    RawBlockFactory.FromTable("   ", "O O"),
                    RawBlockFactory.FromTable("   ", "OO ")
                );
            // Both entries hold the same two tiles, (0,1) and (2,1).
            case BlockShape.CrossEmpty:
                return FromBlocks(
                    RawBlockFactory.FromTable("   ", "O O"),
                    RawBlockFactory.FromTable("   ", "O O")
                );
            // The last block pairs the top-row ends (0,0) and (2,0) with the stem (1,1).
            case BlockShape.TauShort:
                return FromBlocks(
                    RawBlockFactory.FromTable("OOO"),
                    RawBlockFactory.FromTable(" O "),
                    RawBlockFactory.FromTable("O O"),
                    RawBlockFactory.FromTable("O O", " O ")
                );
            // The last block is the stem's bottom cell alone, (1,2).
            case BlockShape.Tau:
                return FromBlocks(
                    RawBlockFactory.FromTable("OOO"),
                    RawBlockFactory.FromTable("OOO", " O "),
                    RawBlockFactory.FromTable("OOO", "   ", " O "),
                    RawBlockFactory.FromTable("O O"),
                    RawBlockFactory.FromTable(" O "),
                    RawBlockFactory.FromTable("   ", "   ", " O ")
                );
            // The bottom tile is at (1,2), matching the lone 'O' in GetTable's TauGapped grid.
            case BlockShape.TauGapped:
                return FromBlocks(
                    RawBlockFactory.FromTable("OOO"),
                    RawBlockFactory.FromTable("OOO", "   ", " O "),
                    RawBlockFactory.FromTable("O O"),
                    RawBlockFactory.FromTable(" O "),
                    RawBlockFactory.FromTable("   ", "   ", " O ")
                );
            // The first block is the two feet (0,1) and (2,1), and the second is the apex (1,0).
            case BlockShape.Angle:
                return FromBlocks(
                    RawBlockFactory.FromTable("   ", "O O"),
                    RawBlockFactory.FromTable(" O ")
                );
            // The empty first row puts the second block at (1,1) and (2,1), the lower row of the
            // TrailingDiagonal grid.
            case BlockShape.TrailingDiagonal:
                return FromBlocks(
                    RawBlockFactory.FromTable("O"),
                    RawBlockFactory.FromTable("", " OO")
                );
            // The first tile is at (2,0), and the second block fills (0,1) and (1,1).
            case BlockShape.TrailingDiagonalInv:
                return FromBlocks(
                    RawBlockFactory.FromTable("  O"),
                    RawBlockFactory.FromTable("", "OO")
                );
            // The second block's tiles are at (0,2) and (3,2). OrthoTrianglePoints uses the same
            // second block and differs only in its first tile, (0,0) instead of (1,0).
            case BlockShape.TrianglePoints:
                return FromBlocks(
                    RawBlockFactory.FromTable(" O "),
                    RawBlockFactory.FromTable("   ", "   ", "O  O")
                );
            case BlockShape.OrthoTrianglePoints:
                return FromBlocks(
                    RawBlockFactory.FromTable("O "),
                    RawBlockFactory.FromTable("   ", "   ", "O  O")
                );
            // The three blocks are (1,0) with (2,0), (1,0) with (1,1), and (1,0) with (2,1).
            case BlockShape.DoubleTurn:
                return FromBlocks(
                    RawBlockFactory.FromTable(" OO"),
                    RawBlockFactory.FromTable(" O", " O"),
                    RawBlockFactory.FromTable(" O", "  O")
                );
            // The three blocks are (1,1) with (2,1), (1,0) with (1,1), and (2,0) with (1,1).
            case BlockShape.DoubleTurnInv:
                return FromBlocks(
                    RawBlockFactory.FromTable("", " OO"),
                    RawBlockFactory.FromTable(" O", " O"),
                    RawBlockFactory.FromTable("  O", " O")
                );

            // Blocks two and three are the leg ends in rows 1 and 2. The last block is the
            // middle-top (1,0) together with the legs in row 1.
            case BlockShape.Pi:
                return FromBlocks(
                    RawBlockFactory.FromTable("OOO"),
                    RawBlockFactory.FromTable("   ", "O O"),
                    RawBlockFactory.FromTable("   ", "   ", "O O"),
                    RawBlockFactory.FromTable("O O"),
                    RawBlockFactory.FromTable(" O "),
                    RawBlockFactory.FromTable(" O ", "O O")
                );
            case BlockShape.PiShort:
                return FromBlocks(
                    RawBlockFactory.FromTable("OOO"),
                    RawBlockFactory.FromTable("   ", "O O"),
                    RawBlockFactory.FromTable("O O"),
                    RawBlockFactory.FromTable(" O "),
                    RawBlockFactory.FromTable(" O ", "O O")
                );

            // The fourth block is the two middle cells of the top row, (1,0) and (2,0).
            case BlockShape.PiShortWide:
                return FromBlocks(
                    RawBlockFactory.FromTable("OOOO"),
                    RawBlockFactory.FromTable("    ", "O  O"),
                    RawBlockFactory.FromTable("O  O"),
                    RawBlockFactory.FromTable(" OO "),
                    RawBlockFactory.FromTable("O  O", "O  O")
                );

            // Every table except the first starts with a blank row, so those patterns sit from row
            // 1 down. The last is the fork (0,1), (2,1) and (1,2).
            case BlockShape.Y:
                return FromBlocks(
                    RawBlockFactory.FromTable("O O"),
                    RawBlockFactory.FromTable("   ", "O O"),
                    RawBlockFactory.FromTable("   ", "OOO"),
                    RawBlockFactory.FromTable("   ", " O "),
                    RawBlockFactory.FromTable("   ", " O ", " O "),
                    RawBlockFactory.FromTable("   ", "O O", " O ")
                );
            case BlockShape.DualSpaced:
                return FromBlocks(
                    RawBlockFactory.FromTable("O")
                );
            // The fourth block's two blank rows keep its tiles at (1,0) and (1,3), the top and
            // bottom of the stem, and the last block is the four corners.
            case BlockShape.I:
                return FromBlocks(
                    RawBlockFactory.FromTable(" O "),
                    RawBlockFactory.FromTable("O O"),
                    RawBlockFactory.FromTable("   ", " O ", " O "),
                    RawBlockFactory.FromTable(" O ", "   ", "   ", " O "),
                    RawBlockFactory.FromTable("O O", "   ", "   ", "O O")
                );
            case BlockShape.DualDoubleSpaced:
                return FromBlocks(
                    RawBlockFactory.FromTable("O")
                );
            case BlockShape.DualTripleSpaced:
                return FromBlocks(
                    RawBlockFactory.FromTable("O")
                );

            // NON-symmetric
            case BlockShape.ThickAndThinDots:
                // The second block's tile is at (3,0), the thin dot of "OO O".
                return FromBlocks(
                    RawBlockFactory.FromTable("OO"),
                    RawBlockFactory.FromTable("   O")
                );

            // The last block pairs the thick part of row 0, (0,0) and (1,0), with the thin part of
            // row 1, (3,1).
            case BlockShape.ThickAndThinLines:
                return FromBlocks(
                    RawBlockFactory.FromTable("OO", "OO"),
                    RawBlockFactory.FromTable("   O", "   O"),
                    RawBlockFactory.FromTable("OO  ", "   O")
                );

            // The first block is the top arc (1,0) and (2,0). The second is the ends (0,1) and
            // (3,1).
            case BlockShape.HalfCircle:
                return FromBlocks(
                    RawBlockFactory.FromTable(" OO "),
                    RawBlockFactory.FromTable("    ", "O  O")
                );

            case BlockShape.X:
                return FromBlocks(
                    RawBlockFactory.FromTable("O O"),
                    RawBlockFactory.FromTable("   ", " O "),
                    RawBlockFactory.FromTable("O O", " O "),
                    RawBlockFactory.FromTable("O  ", " O ", "  O"),
                    RawBlockFactory.FromTable("O O", "   ", "O O")
                );

            // The third and fourth entries hold the same tiles: (0,0), (2,0) and (1,1).
            case BlockShape.XWing:
                return FromBlocks(
                    RawBlockFactory.FromTable("O O"),
                    RawBlockFactory.FromTable("   ", " O ", " O "),
                    RawBlockFactory.FromTable("O O", " O "),
                    RawBlockFactory.FromTable("O O", " O "),
                    RawBlockFactory.FromTable("O O", "   ", "   ", "O O")
                );

            case BlockShape.SquarePoints:
                return FromBlocks(
                    RawBlockFactory.FromTable("O O"),
                    RawBlockFactory.FromTable("O  ", "   ", "  O")
                );

            // The two-row blank gaps place the tiles on rows 0 and 2, the two lines of the
            // ParallelLines grid.
            case BlockShape.ParallelLines:
                return FromBlocks(
                    RawBlockFactory.FromTable("OO"),
                    RawBlockFactory.FromTable("O ", "  ", "O "),
                    RawBlockFactory.FromTable("O  ", "   ", "  O")
                );

            case BlockShape.ParallelLinesLong:
                return FromBlocks(
                    RawBlockFactory.FromTable("O O"),
                    RawBlockFactory.FromTable("O ", "  ", "O "),
                    RawBlockFactory.FromTable(" O ", "   ", " O "),
                    RawBlockFactory.FromTable("O  ", "   ", "  O"),
                    RawBlockFactory.FromTable("OOO")
                );

            case BlockShape.DiagonalSpaced:
                return FromBlocks(
                    RawBlockFactory.FromTable("O")
                );

            case BlockShape.DiagonalSpacedInv:
                return FromBlocks(
                    RawBlockFactory.FromTable("  O")
                );

            // The two empty rows put the lone tile at (0,2), below the gap in GetTable's
            // GammaGapped grid.
            case BlockShape.GammaGapped:
                return FromBlocks(
                    RawBlockFactory.FromTable("OO"),
                    RawBlockFactory.FromTable("", "", "O")
                );

            // Same layout as GammaGapped, but the lower tile is at (1,2).
            case BlockShape.GammaGappedInv:
                return FromBlocks(
                    RawBlockFactory.FromTable("OO"),
                    RawBlockFactory.FromTable("", "", " O")
                );

            // The second block is the centre (1,1) alone. The third is the middle column's top and
            // bottom, (1,0) and (1,2).
            case BlockShape.IShort:
                return FromBlocks(
                    RawBlockFactory.FromTable("OOO"),
                    RawBlockFactory.FromTable("   ", " O "),
                    RawBlockFactory.FromTable(" O ", "   ", " O "),
                    RawBlockFactory.FromTable("O  ", " O ", "  O"),
                    RawBlockFactory.FromTable("O O", "   ", "O O"),
                    RawBlockFactory.FromTable("O O", " O ")
                );
        }

        // Any BlockShape value without a case above throws.
        throw new ArgumentOutOfRangeException();
    }

    public static List<Block> FromBlocks(params Block[] _blocks)
    {
        // Wraps the blocks in a new List; with no arguments it returns an empty list, as for
        // Single.
        return _blocks.ToList();
    }
}
