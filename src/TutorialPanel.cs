/*
 * Shows a tutorial message that slides in, types out its localized text, and closes on click when
 * CloseOnClick is set, on a timer, or on request. Init sizes the frame from the full text, then
 * clears the label so the typewriter effect starts empty when the slide-in finishes and UpdateText
 * runs. Closing fades the panel out and destroys it; the close callback fires at once, and the
 * destroy callback fires at most once.
 */
using UnityEngine;
using System;
using ValleRia;
using ValleRia.Localization;
using ValleRia.Tick;
using ValleRia.Vars;
using ValleRia.Utils.Timeout;

public class TutorialPanel : MonoBehaviour {
  /// <summary>
  /// A zero duration means ScheduleClose sets no timer, so the panel stays until it is closed.
  /// </summary>
  private static TimeSpan DEFAULT_DURATION = TimeSpan.Zero;

  public TMPro.TextMeshPro m_label;
  public UISprite m_frame;

  public bool CloseOnClick { get; set; }

  private String m_sectionID;
  private TimeSpan m_duration;
  private TickReceiver m_closeTimeout;
  private Action<String> m_onClose;
  private Action<String> m_onDestroy;
  private TMPTypewriterFX m_textFX;

  private Vector2 m_innerPos = new Vector2(0, 300);
  private Vector2 m_outerPos = new Vector2(0, -700);

  protected void OnDestroy() {
    if(m_onDestroy != null) {
      m_onDestroy(m_sectionID);
      // Cleared so that Destroy, which calls this and then destroys the object, does not fire the
      // callback a second time when the engine calls OnDestroy.
      m_onDestroy = null;
    }
    TimeoutUtils.RemoveTimeout(m_closeTimeout);
  }

  public void Init(String _sectionID, Action<String> _onClose = null, Action<String> _onDestroy = null) {
    m_sectionID = _sectionID;
    m_onClose = _onClose;
    m_onDestroy = _onDestroy;
    CloseOnClick = false;
    m_textFX = new TMPTypewriterFX(m_label, TimeSpan.FromMilliseconds(20));
    m_label.text = String.Empty;
    SetDuration(DEFAULT_DURATION);
    FixSize();
    BringIn();
    SoundMgr.Play("Notice");
  }

  public void UpdateText() {
    String txt = Localizer.GetText(GetFullLemma(m_sectionID));
    m_textFX.SetText(txt);
  }

  public void OnPanelClicked() {
    if(CloseOnClick) {
      Close();
    }
  }

  public void Close() {
    TimeoutUtils.RemoveTimeout(m_closeTimeout);
    SceneViewUtils.FadeOut(transform, TimeSpan.FromMilliseconds(300), TimeSpan.Zero, UITweener.Method.EaseInOut, () => {
      Destroy(gameObject);
    });
    if(m_onClose != null) {
      m_onClose(m_sectionID);
    }
  }

  public void Destroy() {
    OnDestroy();
    Destroy(gameObject);
  }

  public string CurrentSection { get {
    return m_sectionID;
  } }

  public void SetDuration(TimeSpan _dur) {
    m_duration = _dur;
    ScheduleClose();
  }

  public void SetInPos(Vector2 _pos) {
    m_innerPos = _pos;
    BringIn();
  }

  public void SetOutPos(Vector2 _pos) {
    m_outerPos = _pos;
    BringIn();
  }

  private void FixSize() {
    var txt = Localizer.GetText(GetFullLemma(m_sectionID));
    m_label.text = txt;
    m_label.ForceMeshUpdate();
    // Height is the text height plus 60, scaled for resolution; for example, text 100 tall with a
    // multiplier of 1.5 gives a frame height of 240.
    var h = m_label.bounds.size.y + 60;
    h *= ResolutionHelper.GetSizeMultiplierFromXHDPI();
    m_frame.height = (int)h;
    m_label.text = String.Empty;
    var boxCollider = m_frame.GetComponent<BoxCollider2D>();
    boxCollider.size = new Vector2(m_frame.width, m_frame.height);
  }

  private void BringIn() {
    transform.localPosition = m_outerPos;
    SceneViewUtils.MoveTo(transform, m_outerPos, m_innerPos, TimeSpan.FromSeconds(0.6), TimeSpan.Zero, UITweener.Method.EaseOut, UpdateText);
  }

  private void ScheduleClose() {
    // Any earlier timer is removed first, so calling SetDuration again replaces the close rather
    // than adding another.
    TimeoutUtils.RemoveTimeout(m_closeTimeout);
    if(m_duration == TimeSpan.Zero) {
      return;
    }
    m_closeTimeout = TimeoutUtils.SetTimeout(m_duration, delegate(float dt) {
      Close();
    });
  }

  private String GetFullLemma(String _lemmaID) {
    return "tut_" + _lemmaID;
  }
}
