/*
 * Reads and edits tile grids. ToArray copies base types into an int matrix indexed [row, column].
 * GetClusterAt builds a cluster from the points that Algorithms.FindPointsOfTypeNearPoint returns
 * for a position. GetAllClusters runs GetClusterAt on every cell and keeps one cluster per
 * UniqueID, and ReplaceColors swaps base types in place.
 */
using System.Collections.Generic;
using System.Linq;

public static class TileGridUtils
{
    public static int[,] ToArray(ITileGrid _tilegrid)
    {
        int width = _tilegrid.Dimensions.width;
        int height = _tilegrid.Dimensions.height;

        int[,] arr = new int[height, width];
        for (int x = 0; x < width; x++) {
            for (int y = 0; y < height; y++) {
                // The matrix is stored [y, x] even though the loops run column-first, so its rows
                // are board rows, as StringPresenter.GetReadableMatrix expects.
                arr[y, x] = (int) _tilegrid.GetTile(x, y).TileObj.BaseType;
            }
        }

        return arr;
    }

    public static BoardTileCluster GetClusterAt(ITileGrid _tileGrid, Point _pos)
    {
        return GetClusterAt(_tileGrid, _pos.x, _pos.y);
    }

    public static BoardTileCluster GetClusterAt(ITileGrid _tileGrid, int _x, int _y)
    {
        IList<Point> clusterPoints = Algorithms.FindPointsOfTypeNearPoint(_x, _y, _tileGrid.ToIntArray());
        List<BoardTile> tiles = clusterPoints.ToList()
            .ConvertAll(item => _tileGrid.GetTile(item.x, item.y));

        return new BoardTileCluster(tiles);
    }

    public static IList<BoardTileCluster> GetAllClusters(ITileGrid _tileGrid)
    {
        // Every cell is queried, so a cluster of n tiles is built n times. The set keeps the first
        // copy found in row-major order.
        HashSet<string> uniqueClusterIds = new HashSet<string>();
        List<BoardTileCluster> result = new List<BoardTileCluster>();

        for (int y = 0; y < _tileGrid.Rows; y++) {
            for (int x = 0; x < _tileGrid.Columns; x++) {

                BoardTileCluster cluster = _tileGrid.GetClusterAt(x, y);
                string str = cluster.UniqueID;
                if (!uniqueClusterIds.Contains(str)) {
                    result.Add(cluster);
                    uniqueClusterIds.Add(str);
                }
            }
        }

        return result;
    }

    public static void ReplaceColors(ITileGrid _grid, IDictionary<int, int> _replacements)
    {
        // Int keys and values are cast to TileBaseType with no range check.
        ReplaceColors(_grid, _replacements
            .ToDictionary(pair => (TileBaseType) pair.Key, pair => (TileBaseType) pair.Value));
    }

    public static void ReplaceColors(ITileGrid _grid, IDictionary<TileBaseType, TileBaseType> _replacements)
    {
        foreach (var tile in _grid.Tiles) {
            TileBaseType newType;
            // Types that are not in the map are left unchanged. Each tile is looked up once, so
            // with 1→2 and 2→3 a tile of type 1 becomes 2, not 3.
            if (!_replacements.TryGetValue(tile.BaseType, out newType)) continue;

            tile.BaseType = newType;
        }
    }
}
