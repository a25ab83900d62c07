/*
 * Opened from the main menu in developer mode or once the developer's button sequence was entered
 * (Developer.AddGodMove). Its buttons switch the in-game cheat menu and developer mode on and off
 * (Developer) and open the ad testing scene; the labels show the current state.
 */
using TMPro;

public class DeveloperPanel : AbstractPanel
{
    public UIButton m_cheatsBtn;
    public UIButton m_devModeBtn;
    public UIButton m_adTestingBtn;
    public TextMeshPro m_cheatsLabel;
    public TextMeshPro m_devModeLabel;

    public override string PanelID
    {
        get { return PanelName.Developer; }
    }

    protected override void AwakeCustom()
    {
    }

    protected override void EnableCustom()
    {
        Ready();
        UpdateLabels();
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

    public void OnButtonClicked(UIButton _btn)
    {
        if (_btn == m_cheatsBtn)
        {
            if (Developer.CheatsAreEnabled)
                Developer.DisableCheats();
            else
                Developer.EnableCheats();
        }
        else if (_btn == m_devModeBtn)
        {
            if (Developer.IsDevMode)
                Developer.DisbleDevMode();
            else
                Developer.EnableDevMode();
        }
        else if (_btn == m_adTestingBtn)
        {
            Close("auto");
            Scenes.Instance.GoToScene(SceneName.AdTesting);
            return;
        }
        UpdateLabels();
    }

    private void UpdateLabels()
    {
        m_cheatsLabel.text = "Cheats: " + (Developer.CheatsAreEnabled ? "on" : "off");
        m_devModeLabel.text = "Developer mode: " + (Developer.IsDevMode ? "on" : "off");
    }
}
