/*
 * Converts between boards and text tables with one character per tile, and picks tiles and
 * clusters out of a board. FromTable reads each character through StringToBaseType, and ToTable
 * writes each tile through BaseTypeToString. The two are inverse except that SpaceDivider is
 * written as a space and read back as Empty. GetTilesFromCenter and GetTilesWithInverseMask pick
 * complementary sets: a centred rectangle, and every tile outside a given mask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class BoardUtils
{
    public static IList<BoardTile> GetTilesFromCenter(Board _board, GridRect _rect)
    {
        List<BoardTile> tiles = new List<BoardTile>();

        // Half the spare rows, rounded by Math.Round's default to-even rule. For example, 7 rows
        // and height 4 give 1.5, which becomes 2, and 9 rows and height 4 give 2.5, which also
        // becomes 2.
        int top = (int) Math.Round((_board.Rows - _rect.height) / 2f);
        int left = (int) Math.Round((_board.Columns - _rect.width) / 2f);

        for (int y = top; y < top + _rect.height; y++) {
            for (int x = left; x < left + _rect.width; x++) {
                tiles.Add(_board.GetTile(x, y));
            }
        }

        return tiles;
    }

    public static IList<BoardTile> GetTilesWithInverseMask(Board _board, IList<BoardTile> _mask)
    {
        // Tiles are matched by UniqueID rather than by reference, with a linear list lookup for
        // each board tile.
        var uniqueIDs = _mask.ToList().ConvertAll(tile => tile.UniqueID);

        return _board.Tiles
            .Where(tile => !uniqueIDs.Contains(tile.UniqueID))
            .ToList();
    }

    public static IList<BoardTileCluster> GetAllClustersThatBelongToTiles(this Board _board, IList<BoardTile> _tiles)
    {
        IList<BoardTileCluster> allClusters = _board.GetAllClusters();
        List<BoardTileCluster> chosenClusters = new List<BoardTileCluster>();

        foreach (BoardTileCluster cluster in allClusters) {
            foreach (BoardTile tile in _tiles) {
                // The break adds each cluster once, even when several of the given tiles lie in
                // it.
                if (cluster.ContainsTile(tile)) {
                    chosenClusters.Add(cluster);
                    break;
                }
            }
        }

        return chosenClusters;
    }


    public static Board FromTable(params string[] _table)
    {
        return FromTable(_table.ToList());
    }

    public static Board FromTable(IList<string> _table)
    {
        // The row count comes from the number of strings and the column count from the first
        // string only, so an empty table throws.
        Board board = new Board(_table.Count, _table[0].Length);

        for (int i = 0; i < _table.Count; i++) {
            string row = _table[i];
            for (int j = 0; j < row.Length; j++) {
                string tileChar = row[j].ToString();
                TileBaseType baseType = StringToBaseType(tileChar);
                // ReplaceTile takes the column (j) first and the row (i) second.
                board.ReplaceTile(j, i, new Tile(baseType));
            }
        }

        return board;
    }

    public static IList<string> ToTable(Board _board)
    {
        List<string> result = new List<string>();

        for (int y = 0; y < _board.Rows; y++) {
            StringBuilder sb = new StringBuilder();
            foreach (var tile in _board.GetRow(y)) {
                sb.Append(BaseTypeToString(tile.BaseType));
            }

            result.Add(sb.ToString());
        }

        return result;
    }

    public static TileBaseType StringToBaseType(string _tileStr)
    {
        if (_tileStr == "#")
            return TileBaseType.OuterBlock;

        if (_tileStr == " ")
            return TileBaseType.Empty;

        if (_tileStr == "B")
            return TileBaseType.InnerBlock;

        // Any other character is parsed as a number and cast to the enum, so a non-digit such as
        // 'x' throws FormatException.
        int value = Convert.ToInt32(_tileStr);
        return (TileBaseType) value;
    }

    public static string BaseTypeToString(TileBaseType _type)
    {
        switch (_type) {
            case TileBaseType.OuterBlock:
                return "#";
            case TileBaseType.InnerBlock:
                return "B";
            case TileBaseType.Empty:
            // SpaceDivider shares the space character with Empty, so a round trip through
            // StringToBaseType turns it into Empty.
            case TileBaseType.SpaceDivider:
                return " ";
            default:
                // Other types print their numeric value. Only single-digit values survive a round
                // trip, because FromTable reads one character per tile.
                return ((int) _type).ToString();
        }
    }
}
