public class DummyPanel : AbstractPanel
{
    private string m_panelID;

    public DummyPanel(string _panelID)
    {
        m_panelID = _panelID;
        Ready();
    }

    protected override void AwakeCustom()
    {
        //by default, nothing is done upon awaking
    }

    protected override void InitializeCustom()
    {
        //By default, do nothing
    }

    protected override void DisableCustom()
    {
        //By default, do nothing
    }

    protected override void OnCloseCustom(OnCloseDestroyPolicy _policy)
    {
        //By default, do nothing
    }

    protected override void EnableCustom()
    {
        //By default, do nothing
    }

    public override string PanelID
    {
        get { return m_panelID; }
    }
}
