/*
 * Builds the options screen. On wake it creates one flag item per visible language in a horizontal
 * wrap list, scrolls to the current language, and shows the restore-purchases row only on iOS. On
 * enable it loads the volume sliders from SoundMgr and hooks the language scroll view. When
 * scrolling stops, the centred item is read back from the clip offset and applied as the player's
 * language, or the view reverts. Every button click goes through one handler that logs an
 * analytics event and then runs the matching action.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;


using ValleRia.Application;

public class OptionsPanel : AbstractShopPanel
{
  public UIButton m_closeBtn;

  public UISlider m_musicSlider;
  public UISlider m_soundSlider;

  public UIButton m_fbLikeBtn;
  public UIButton m_rateBtn;
  public UIButton m_twitterFollowBtn;
  public UIButton m_creditsBtn;
  public UIButton m_moreGamesBtn;
  public UIButton m_reportIssueBtn;
  
  public UIButton m_fbConnectBtn;

  public UIButton m_restoreIAPsBtn;
  
  public UIButton m_privacyBtn;

  public UIScrollView m_langScrollView;
  public UIWrapContent m_langParent;
  private IList<string> m_languages;

  public OptionsPanel()
  {
  }

  public override string PanelID
  {
    get { return "OptionsPanel"; }
  }

	protected override IStoreActionProvider StoreActionProvider {
		get { return StoreActionProviderFactory.GetOptionsProvider (PanelID); }
	}

  protected override void AwakeCustom()
  {
    // The order of this list fixes each flag's position and the index that SelectCurrentLang and
    // GetCurrentLangIndex convert to and from offsets.
    m_languages = U13AppConsts.VisibleLanguages;
    int counter = 0;
    foreach (string lang in m_languages)
    {
      CreateLangItem(lang, counter++);
    }
    SelectCurrentLang();

    CheckShowButtons();

    // The test sound is hooked to the end of the drag, so it plays once per drag rather than on
    // every value change.
    m_soundSlider.onDragFinished += OnSoundVolumeChangeComplete;
  }

  protected override void EnableShopCustom()
  {
    Ready();

    m_musicSlider.Set(SoundMgr.GetMusicVolume());
    m_soundSlider.Set(SoundMgr.GetSoundVolume());

    EnableIAPs();

    m_langScrollView.onStoppedMoving += OnLandSelectorStoppedMoving;
  }

  protected override void DisableShopCustom()
  {
  }

  protected override void Refresh()
  {
  }

  private void CheckShowButtons()
  {
    // Toggles the button's parent, so the whole row disappears with the button.
    m_restoreIAPsBtn.transform.parent.gameObject.SetActive(ValleRia.Core.SW.PlatformIsIOS);
  }

  private GameObject CreateLangItem(string _lang, int _order)
  {
    GameObject prefab = ResourceCache.GetResource<GameObject>("prefab:lang_selector_item");
    GameObject go = NGUITools.AddChild(m_langParent.gameObject, prefab);

    go.name = _lang;
    // Relies on the prefab's layout: the flag sprite lies under the first child of the first
    // child. Its name is "languages/flag_" followed by the language code.
    go.transform
      .GetChild(0).GetChild(0)
      .GetComponentInChildren<UISprite>().spriteName = "languages/flag_" + _lang;

    // Items sit side by side, so order 2 with an item size of 100 lands at x = 200.
    go.transform.localPosition = new Vector2(_order * LangItemWidth, 0);

    return go;
  }

  private int LangItemWidth
  {
    get { return m_langParent.itemSize; }
  }

  private void SelectCurrentLang()
  {
    // Clip offset and local position move by the same amount in opposite directions, which centres
    // the item. For example, index 3 with width 100 gives clipOffset.x = 300 and localPosition.x =
    // -300.
    int index = m_languages.IndexOf(ValleRia.Localization.Localizer.CurrentLang);

    Vector2 offset = m_langScrollView.GetComponent<UIPanel>().clipOffset;
    offset.x = index * LangItemWidth;
    m_langScrollView.GetComponent<UIPanel>().clipOffset = offset;

    offset = m_langScrollView.transform.localPosition;
    offset.x = -index * LangItemWidth;
    m_langScrollView.transform.localPosition = offset;
  }

  private int GetCurrentLangIndex()
  {
    float offsetX = m_langScrollView.GetComponent<UIPanel>().clipOffset.x;
    float langWidth = m_langParent.itemSize;
    // The cast truncates toward zero, and the loop and modulo wrap the result into range. With 5
    // languages and width 100, an offset of -250 gives -2 and then 3; an offset of 600 gives 6 and
    // then 1.
    int index = (int)(offsetX/langWidth);
    while (index < 0)
    {
      index += m_languages.Count;
    }
    index %= m_languages.Count;
    return index;
  }

  private void LikeOnFacebook()
  {
    ExternalActions.OpenFBPage();
  }

  private void RateGame()
  {
    ExternalActions.OpenRatePage();
  }

  private void FollowOnTwitter()
  {
    ExternalActions.OpenTwitterPage();
  }

  private void ShowCredits()
  {
    PanelFactory.CreateCreditsPanel();
  }

  private void ShowMoreGames()
  {
    ExternalActions.OpenMoreGamesPage();
  }

  private void ReportIssue()
  {
    ExternalActions.ReportIssue();
  }

  private void ConnectWithFacebook()
  {
  }

  private void RestorePurchases()
  {
		// Delegates to the restore routine inherited from the shop panel base.
		RestoreIAPs ();
  }

  private void ShowPrivacyPolicy()
  {
    ExternalActions.OpenPrivacyPage();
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

  public void OnLandSelectorStoppedMoving()
  {
    string curLang = ValleRia.Localization.Localizer.CurrentLang;
    string newLang = m_languages[GetCurrentLangIndex()];
    // A language can be visible without being supported. In that case an info panel names both
    // languages in the default language, and the view scrolls back.
    if (U13AppConsts.SupportedLanguages.Contains(newLang))
    {
      ServicesByType.GetService<IPlayerSettings>().Language = newLang;
    }
    else
    {
      PanelFactory.CreateInfoPanel(
        string.Format(
          "{0} is not supported yet. Reverting back to {1}.",
          ValleRia.Localization.Localizer.GetTextInDefaultLang("lang_" + newLang),
          ValleRia.Localization.Localizer.GetTextInDefaultLang("lang_" + curLang)
        )
      );
      // CurrentLang has not changed on this path, so this returns the scroller to the previous
      // language.
      SelectCurrentLang();
    }
  }

  public void OnButtonClicked(UIButton _btn)
  {
    // Buttons are matched by reference, and analytics is logged before each action. A button that
    // matches none of these does nothing.
    if (_btn == m_fbLikeBtn)
    {
      U13Analytics.Instance.ButtonPressed("FBLike");
      LikeOnFacebook();
    }
    else if (_btn == m_rateBtn)
    {
      U13Analytics.Instance.ButtonPressed("RateGame");
      RateGame();
    }
    else if (_btn == m_twitterFollowBtn)
    {
      U13Analytics.Instance.ButtonPressed("TwitterFollow");
      FollowOnTwitter();
    }
    else if (_btn == m_creditsBtn)
    {
      U13Analytics.Instance.ButtonPressed("Credits");
      ShowCredits();
    }
    else if (_btn == m_moreGamesBtn)
    {
      U13Analytics.Instance.ButtonPressed("MoreGames");
      ShowMoreGames();
    }
    else if (_btn == m_reportIssueBtn)
    {
      U13Analytics.Instance.ButtonPressed("ReportIssue");
      ReportIssue();
    }
    else if (_btn == m_fbConnectBtn)
    {
      U13Analytics.Instance.ButtonPressed("FBConnect");
      ConnectWithFacebook();
    }
    else if (_btn == m_restoreIAPsBtn)
    {
      U13Analytics.Instance.ButtonPressed("RestorePurchases");
      RestorePurchases();
    }
    else if (_btn == m_privacyBtn)
    {
      U13Analytics.Instance.ButtonPressed("Privacy");
      ShowPrivacyPolicy();
    }
  }
}
