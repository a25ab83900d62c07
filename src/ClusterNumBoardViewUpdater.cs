/// <summary>
/// A board view updater that shows the size of the cluster on each colored tile.
/// </summary>
public class ClusterNumBoardViewUpdater : StandardBoardViewUpdater
{
    /// <summary>
    /// Turns a cluster size into the tile's label text; it is passed 0 for tiles that aren't
    /// colored.
    /// </summary>
    private System.Func<int, string> m_numberFormatter;

    public ClusterNumBoardViewUpdater(System.Func<int, string> _numberFormatter)
    {
        m_numberFormatter = _numberFormatter;
    }

    public override void UpdateTileAt(Point _pos)
    {
        Board board = GetBoardView().BoardObj;
        GetBoardView().GetTileAt(_pos).SetTile(board.GetTile(_pos.x, _pos.y).TileObj);
		int clusterSize = board.GetClusterAt(_pos).Count;
        // The cluster size comes from the model, but the color check reads the view tile, which
        // the line above just set from the same model tile.
        if (!ModelConsts.IsColor(GetBoardView().GetTileAt(_pos).TileObj.BaseType))
        {
            clusterSize = 0;
        }
		GetBoardView().GetTileAt(_pos).SetText(m_numberFormatter(clusterSize));
    }

    public void HandleMaxClusterSizeExceeded()
    {
        ViewUtils.BlinkLargestCluster(GetBoardView(), 3);
    }
}
