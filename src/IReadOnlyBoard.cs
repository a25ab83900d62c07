/*
 * Read-only queries on the board: whether a block fits at a position or anywhere, tile clusters,
 * rows and columns, and dimensions in whole and usable form.
 */
using System.Collections.Generic;

public interface IReadOnlyBoard
{
    bool BlockFits(Block _block, int _x, int _y);
    /// <summary>
    /// Without the second argument, only the block's current orientation is tested.
    /// </summary>
    bool BlockFitsAnywhere(Block _block, bool _checkAlternativeRotations = false);
    BoardTileCluster GetClusterAt(Point _pos);
    BoardTileCluster GetClusterAt(int _x, int _y);
    IList<BoardTileCluster> GetAllClusters();
    BoardTileCluster GetLargestColorCluster();
    IList<BoardTile> GetUsableRow(int _row);
    IList<BoardTile> GetUsableColumn(int _column);
    IList<BoardTile> GetRow(int _row);
    IList<BoardTile> GetColumn(int _col);
    BoardTile GetTile(int _x, int _y);
    GridRect Dimensions { get; }
    GridRect GetUsableDimensions();
    Point GetGridPosByIndex(int _tileIndex);
    int GetIndexByGridPos(Point _pos);
    int Rows { get; }
    int Columns { get; }
    bool IsEmpty();
    bool IsRowFull(int _row, bool _usablePartOnly, bool _anyColor);
    bool IsColumnFull(int _column, bool _usablePartOnly, bool _anyColor);
}
