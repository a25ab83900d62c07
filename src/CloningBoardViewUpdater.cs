/// <summary>
/// Updates each tile by copying the tile at the same position from a source board view, which
/// therefore needs a tile at every updated position.
/// </summary>
public class CloningBoardViewUpdater : StandardBoardViewUpdater
{
    private BoardView m_sourceBoardView;

    public CloningBoardViewUpdater(BoardView _sourceBoardView)
    {
        m_sourceBoardView = _sourceBoardView;
    }

    public override void UpdateTileAt(Point _pos)
    {
        GetBoardView().GetTileAt(_pos).CloneFrom(m_sourceBoardView.GetTileAt(_pos));
    }
}
