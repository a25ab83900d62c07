/*
 * Grid of board tiles reached by coordinates, by Point or as a list, with cluster lookups and an
 * int[,] form of the grid.
 */
using System.Collections.Generic;

public interface ITileGrid
{
    GridRect Dimensions { get; }
    int Rows { get; }
    int Columns { get; }
    int[,] ToIntArray();
    BoardTile GetTile(int _x, int _y);
    BoardTile GetTile(Point _pos);
    BoardTileCluster GetClusterAt(Point _pos);
    BoardTileCluster GetClusterAt(int _x, int _y);
    IList<BoardTileCluster> GetAllClusters();
    IList<BoardTile> Tiles { get; }
}
