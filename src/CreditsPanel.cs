/*
 * The credits, opened from the options panel. Its prefab holds the texts and wires its close
 * button to OnClose; the panel adds the app version.
 */
using TMPro;

public class CreditsPanel : AbstractPanel
{
    public TextMeshPro m_versionLabel;

    public override string PanelID
    {
        get { return PanelName.Credits; }
    }

    protected override void AwakeCustom()
    {
        m_versionLabel.text = UnityEngine.Application.version;
    }

    protected override void EnableCustom()
    {
        Ready();
    }

    protected override void InitializeCustom()
    {
    }

    protected override void DisableCustom()
    {
    }

    protected override void OnCloseCustom(OnCloseDestroyPolicy _policy)
    {
    }
}
