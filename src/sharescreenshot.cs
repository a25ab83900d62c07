/*
 * Builds a shareable result image: a themed background, a copy of the current board, the score, a
 * URL line and an animated logo. The board is copied through a CloningBoardViewUpdater, which is
 * bound to the new view after the view is created, and the tile text is placed on the PanelAlert
 * layer.
 */
using System;
using ValleRia.Core;
using ValleRia.Localization;
using ValleRia.Utils;
using UnityEngine;
using Vec2 = UnityEngine.Vector2;

public class ShareScreenshot : MonoBehaviour {

  public UISprite m_scoreFrame;

  public TMPro.TextMeshPro m_scoreLbl;

  public TMPro.TextMeshPro m_scoreCaptionLbl;

  public TMPro.TextMeshPro m_urlLbl;

  public Transform m_boardArea;

  public Transform m_logoArea;

  public UITexture m_bg;

  private static bool s_updateAllThemedElements = false;

  public void Init(BoardView _boardView, int _score) {
    UpdateGradient();
    CreateBoard(m_boardArea, _boardView);
    var theme = GetTheme();
    UpdateScore(_score, theme);
    UpdateURL();
    CreateLogo(theme);
  }

  private void UpdateGradient() {
    SceneViewUtils.UpdateBGTextureTheme(m_bg, false);
  }

  private void UpdateScore(int _score, ThemeInfo _theme) {
    m_scoreCaptionLbl.color = (Color)_theme.MainMenuDarkerColor;
    // The "<#hex>" prefix is a TextMeshPro rich-text color tag that tints the formatted score.
    m_scoreLbl.text = "<#" + _theme.MainMenuColorHexString + ">" + ViewUtils.FormatBigNumber(_score);
  }

  private void UpdateURL() {
    m_urlLbl.text = ValleRia.Vars.Vars.String("sharing_url_pretty");
  }

  private void CreateLogo(ThemeInfo _theme) {
    var logo = new AnimatedLogo(m_logoArea);
    logo.SetSortingLayer("PanelAlert", 50, 400);
    logo.SetHeight(18);
    logo.UpdateForTheme(_theme.Name);
  }

  private static void CreateBoard(Transform _parent, BoardView _boardView) {
    var boardUpdater = new CloningBoardViewUpdater(_boardView);
    var view = (ViewFactory.CreateBoardView(_boardView.BoardObj, boardUpdater, _parent, 10));
    boardUpdater.Initialize(view);
    view.UpdateAllTiles();

    foreach (var tile in view.GetAllTiles()) {
      tile.SetTextSortingLayer("PanelAlert");
      tile.SetTextDepth(16);
    }

    // Scales the copied board to 80% in x and y.
    view.transform.localScale = new Vector2(0.8f, 0.8f);
  }

  private ThemeInfo GetTheme() {
    // While this flag stays false, as initialized, the score and logo use the "Plain" theme
    // instead of the active one.
    if (s_updateAllThemedElements) {
      return ThemeSelector.Instance.ActiveTheme;
    }
    return ThemeInfoProvider.GetTheme("Plain");
  }
}
