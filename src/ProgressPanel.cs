/*
 * Progress display with a text label and a fill bar. Callers call Init to set the message and an
 * optional context, which also marks the panel ready. While work runs they push text and fill
 * through UpdateMessage and UpdateProgress.
 */
using TMPro;

public class ProgressPanel : AbstractPanel
{
  public TextMeshPro m_messageLabel;
  public UISprite m_progressBar;

  public ProgressPanel ()
	{
	}

  public override string PanelID { get { return "ProgressPanel"; } }

  public void Init(string _msg, string _context = null)
  {
    m_context = _context;
    UpdateMessage(_msg);
    Ready();
  }

  protected override void AwakeCustom() {}
  protected override void EnableCustom() {}
  protected override void InitializeCustom() {}
  protected override void DisableCustom() {}
  protected override void OnCloseCustom(OnCloseDestroyPolicy _policy) {}
  
  public void UpdateMessage(string _msg)
  {
    m_messageLabel.text = _msg;
  }
  
  public void UpdateProgress(float _percent)
  {
    // fillAmount takes a fraction from 0 to 1, so half done is 0.5, not 50.
    m_progressBar.fillAmount = _percent;
  }

  string m_context;
}
