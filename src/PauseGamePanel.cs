/*
 * Pause screen that loads the volume sliders on enable and writes slider changes to SoundMgr. It
 * plays a test sound when a sound drag ends. Home and Restart each log analytics and ask for
 * confirmation in an OK/Cancel panel. On accept they dispatch a quit or replay event from a
 * timeout callback, and restart also closes this panel.
 */
using ValleRia.Localization;
using ValleRia.Tick;

public class PauseGamePanel : AbstractPanel
{
	public UISlider m_musicSlider;
	public UISlider m_soundSlider;

	public PauseGamePanel ()
	{
	}

  public override string PanelID
  {
    get { return "PauseGamePanel"; }
  }

  protected override void AwakeCustom()
  {
    m_soundSlider.onDragFinished += OnSoundVolumeChangeComplete;
  }

  protected override void EnableCustom()
  {
    Ready();

    m_musicSlider.Set(SoundMgr.GetMusicVolume());
    m_soundSlider.Set(SoundMgr.GetSoundVolume());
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

  public void OnMusicVolumeChanged(float _percent)
  {
    SoundMgr.SetMusicVolume(_percent);
  }

  public void OnSoundVolumeChanged(float _percent)
  {
    SoundMgr.SetSoundVolume(_percent);
  }

  private void OnSoundVolumeChangeComplete()
  {
    SoundMgr.Play("LinesFilled4");
  }

	public void OnHomeButtonPressed()
	{
		U13Analytics.Instance.ButtonPressed("Home");

    PanelFactory.CreateOKCancelPanel(
      LocalizerExtensions.Translated("msgReallyEndGame"),
      delegate(GenericPanelChoiceEvent ev) {
          if (ev.UserDidAccept) {
            // The quit event is sent from a later timeout callback rather than inside the choice
            // callback. Only accepting triggers it; cancelling does nothing.
            TickHelper.SetTimeout(1, delegate(float dt) {
                DispatchEvent(new QuitGameEvent());
              });
          }
      }
    );
	}

	public void OnRestartButtonPressed()
	{
		U13Analytics.Instance.ButtonPressed("Restart");

    PanelFactory.CreateOKCancelPanel(
      LocalizerExtensions.Translated("msgReallyRestartGame"),
      delegate(GenericPanelChoiceEvent ev) {
          if (ev.UserDidAccept) {
            TickHelper.SetTimeout(1, delegate(float dt) {
              DispatchEvent(new ReplayGameEvent(true));
              // Closes after the replay event is dispatched; the Home path leaves the panel open.
              Close();
            });
          }
      }
    );
  }
}
