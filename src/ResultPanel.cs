/*
 * Results screen shown when a game ends. Show stores the results, chooses between the remove-ads
 * and shop buttons, swaps the previous lose-reason view for either the first block that did not
 * fit or a tile showing the cluster size, then slides the top and bottom panels in. When the slide
 * ends, a best score is celebrated first. The coin balance then rolls from the old value to the
 * new one and fades out, after which the callback passed to Show runs. Buttons route through
 * OnButtonClicked, and restart slides the panels out before asking for a replay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ValleRia;
using ValleRia.Actions;
using ValleRia.Games;
using ValleRia.Events;
using ValleRia.Tick;
using ValleRia.Utils;
using ValleRia.Localization;

public class ResultPanel : AbstractShopPanel {

  /// <summary>
  /// Shared timings: the panels' slide length and delay, and the coin badge's scale-in and fade-out
  /// lengths.
  /// </summary>
  public static TimeSpan SlideDur      = TimeSpan.FromMilliseconds(850);
  public static TimeSpan SlideDelay    = TimeSpan.FromMilliseconds(0);
  public static TimeSpan CoinPanelScaleDur = TimeSpan.FromMilliseconds(500);
  public static TimeSpan CoinPanelFadeOutDur = TimeSpan.FromMilliseconds(600);

  public UIPanel m_topPanel;

  public UIPanel m_bottomPanel;

  public UIWidget m_loseReasonContainer;

  public UIButton m_restartButton;

  public UIButton m_homeButton;

  public UIButton m_removeAdsButton;

  public UIButton m_shopButton;

  public UIButton m_shareButton;

  public TMPro.TextMeshPro m_bestScoreLabel;

  public UIPanel m_coinPanel;

  public TMProNumberRoller m_coinLabel;

  private GameResults m_results;
  private bool       m_isBestScore;
  private Action m_onResultsFullyShown;
  private IBroadcastingNumberRoller m_coinRoller;
  /// <summary>
  /// Label color captured in AwakeCustom so each coin animation can restore it.
  /// </summary>
  private Color m_coinLabelColor;
  private Transform m_losingClusterContainer;
  /// <summary>
  /// Random choice made in Show; ShowProperPurchaseButton overrides it with the shop button once
  /// RemoveAds is unlocked.
  /// </summary>
  private bool m_showShopButton;

  public override string PanelID { get { return "ResultsPanel"; } }

  protected override IStoreActionProvider StoreActionProvider { get {
    return StoreActionProviderFactory.GetResultsProvider(PanelID);
  } }

  protected override void AwakeCustom() {
    var coinLabelTMP = m_coinLabel.GetComponent<TMPro.TextMeshPro>();
    m_coinLabelColor = coinLabelTMP.color;

    // Found once here; Show empties and refills this container each time it runs.
    m_losingClusterContainer = m_loseReasonContainer.transform.Find(kLosingClusterName);
  }

  protected override void EnableShopCustom() {
  }

  protected override void DisableShopCustom() {
  }

  protected override void Refresh() {
    ShowProperPurchaseButton();
  }

  public void Show(GameResults _results, bool _isBestScore, LoseConditions _loseConditions, Action _onResultsFullyShown) {
    Ready();
    m_results = _results;
    m_onResultsFullyShown = _onResultsFullyShown;
    m_isBestScore = _isBestScore;

    // We want to bump the chances of showing the shop button
    // If the shop is already unlocked, this will not have an effect
    if (!U13BrimenexHelper.Instance.IsFeatureUnlocked("RemoveAds")) {
      EnableIAPs();
    }
    // While RemoveAds is locked, the shop button appears only when NextDouble is above 0.6, so
    // about 40% of the time; otherwise the remove-ads button shows.
    m_showShopButton = U13BrimenexHelper.Instance.IsFeatureUnlocked("RemoveAds");
    if (!m_showShopButton) {
      m_showShopButton = ValleRia.Application.ServicesByType.GetService<System.Random>().NextDouble() > 0.6;
    }
    ShowProperPurchaseButton();

    // Removes the block view from a previous Show, found by the name CreateLosingBlock gives it.
    var oldBlocks = m_loseReasonContainer.transform.Find(kLosingBlockName);
    if (oldBlocks != null) {
      GameObject.Destroy(oldBlocks.gameObject);
    }
    // The cluster tile from a previous Show is the container's first child.
    if (m_losingClusterContainer.childCount > 0) {
      var oldTile = m_losingClusterContainer.GetChild(0);
      if (oldTile != null) {
        GameObject.Destroy(oldTile.gameObject);
      }
    }

    ShowBestScoreLabel(false);
    // Any reason other than NoBlockFits is shown as an exceeded cluster.
    if (_loseConditions.Reason == LoseReason.NoBlockFits) {
      CreateLosingBlock(_loseConditions.BlockConditions.Blocks);
    } else {
      CreateExceededClusterTile(_loseConditions.ClusterConditions.Cluster);
    }
    // The coin panel stays hidden until AnimateCoinBalance shows it after the slide-in.
    m_coinPanel.gameObject.SetActive(false);
    BringPanelsIn();
  }

  private void ShowProperPurchaseButton() {
    // Exactly one of the two button parents ends up active, and an unlocked RemoveAds always
    // selects the shop button.
    var showShopButton = m_showShopButton;
    if (U13BrimenexHelper.Instance.IsFeatureUnlocked("RemoveAds")) {
      showShopButton = true;
    }
    m_removeAdsButton.transform.parent.gameObject.SetActive(!showShopButton);
    m_shopButton.transform.parent.gameObject.SetActive(showShopButton);
  }

  private static class ViewHelper {

    /// <summary>
    /// Off-screen offsets: the top panel rests at y = 150 plus half the extra screen height, and
    /// the bottom panel at minus (160 plus that half); for example, an extra height of 100 gives
    /// 200 and -210.
    /// </summary>
    private const float s_topPanelHeight    = 150f;

    private const float s_bottomPanelHeight = 160f;

    public static void MovePanelsOutInstantly(UIPanel _topPanel, UIPanel _bottomPanel) {
      _topPanel.transform.position    = TopPanelOuterPos;
      _bottomPanel.transform.localPosition = BottomPanelOuterPos;
    }

    public static void BringPanelsIn(UIPanel _topPanel, UIPanel _bottomPanel, Action _onFinished = null) {
      var topPanelPos    = _topPanel.transform.localPosition;
      var bottomPanelPos = _bottomPanel.transform.localPosition;

      // The panels snap to their off-screen spots first so the tweens start from there.
      _topPanel.transform.position    = TopPanelOuterPos;
      _bottomPanel.transform.localPosition = BottomPanelOuterPos;

      SceneViewUtils.MoveTo(_topPanel.transform, TopPanelOuterPos, Vector3.zero, SlideDur, SlideDelay, UITweener.Method.EaseOut, null);
      // Both tweens share duration and delay, so the finish callback hangs on the bottom one only.
      SceneViewUtils.MoveTo(_bottomPanel.transform, BottomPanelOuterPos, Vector3.zero, SlideDur, SlideDelay, UITweener.Method.EaseOut, _onFinished);
    }

    public static void SendPanelsOut(UIPanel _topPanel, UIPanel _bottomPanel, EventDelegate.Callback _onFinish) {
      // Reverse of BringPanelsIn: from the current local positions outward, with EaseInOut and no
      // delay; _onFinish runs when the bottom panel arrives.
      SceneViewUtils.MoveTo(_topPanel.transform, _topPanel.transform.localPosition, TopPanelOuterPos, SlideDur, TimeSpan.Zero, UITweener.Method.EaseInOut, null);
      SceneViewUtils.MoveTo(_bottomPanel.transform, _bottomPanel.transform.localPosition, BottomPanelOuterPos, SlideDur, TimeSpan.Zero, UITweener.Method.EaseInOut, () => {
        _onFinish();
      });
    }

    private static Vector3 TopPanelOuterPos { get {
      return new Vector3(0f, s_topPanelHeight + ResolutionHelper.ExtraScreenSpace.height * 0.5f, 0f);
    } }

    private static Vector3 BottomPanelOuterPos { get {
      return new Vector3(0f, -(s_bottomPanelHeight + ResolutionHelper.ExtraScreenSpace.height * 0.5f), 0f);
    } }

  }

  private void OnPanelsInFinished() {
    if (m_isBestScore) {
      SoundMgr.Play("NewBestScore");
      ShowBestScoreLabel(true);
      // The 1.6 s wait below matches 2 × (0.4 s + 0.4 s) from the blink arguments.
      SceneViewUtils.Blink(m_bestScoreLabel.gameObject, TimeSpan.FromSeconds(0.4), TimeSpan.FromSeconds(0.4), 2);
      TickHelper.SetTimeout(1.6f, delegate {
        AnimateCoinBalance();
      });
    } else {
      AnimateCoinBalance();
    }
  }

  private void AnimateCoinBalance() {
    // Starts from the previous balance and resets scale, alpha, label color and any leftover
    // TweenTMPColor, so each showing begins from the same look.
    m_coinRoller = new AccelNumberRoller(m_coinLabel, 2f, 1.04f);
    m_coinRoller.SetValueImmediately(m_results.PreviousCoinBalance);
    var coinWidget = m_coinPanel.transform.GetChild(0);
    var scaleEnd = new Vector3(1f, 1f, 1f);
    var scaleFrom = new Vector3(2f, 2f, 1f);
    coinWidget.transform.localScale = scaleFrom;
    m_coinPanel.transform.GetChild(0).GetComponent<UITexture>().alpha = 1f;
    m_coinLabel.GetComponent<TMPro.TextMeshPro>().color = m_coinLabelColor;
    GameObject.Destroy(m_coinLabel.GetComponent<TweenTMPColor>());
    m_coinPanel.gameObject.SetActive(true);
    TweenScale tween = UITweener.Begin<TweenScale>(coinWidget.gameObject, (float)CoinPanelScaleDur.TotalSeconds, 0f);
    tween.from = scaleFrom;
    tween.to = scaleEnd;
    tween.method = UITweener.Method.EaseOut;
    // The roll to the new balance starts only after the scale-in ends; its completion is heard
    // once and, after 0.8 s, leads to the fade-out.
    tween.SetOnFinished(()=> {
      DispatchHelper<NumberRollingComplete>.ListenOnce(m_coinRoller, delegate(NumberRollingComplete ev) {
        DelayedActions.Execute(FadeOutCoinBalance, TimeSpan.FromSeconds(0.8));
      });
      m_coinRoller.RollTo(m_results.NewCoinBalance);
    });
  }

  private void FadeOutCoinBalance() {
    SceneViewUtils.FadeOut(m_coinPanel.transform.GetChild(0), CoinPanelFadeOutDur, TimeSpan.Zero, UITweener.Method.EaseOut, () => {
      OnResultsFullyShown();
    });
  }

  private void OnResultsFullyShown() {
    // Drops the TweenAlpha added by the fade, then hides the panel and calls the callback given to
    // Show.
    GameObject.Destroy(m_coinPanel.transform.GetChild(0).GetComponent<TweenAlpha>());
    m_coinPanel.gameObject.SetActive(false);
    m_onResultsFullyShown();
  }

  private void CreateLosingBlock(IList<Block> _losingBlocks) {
    // Only the first block in the list is shown, as a clone, under the lose-reason container.
    var losingBlockView = (ViewFactory.CreateBlockView(BlockUtils.Clone(_losingBlocks[0]), new NOOPBlockViewHandler(), true, true, false, m_loseReasonContainer.transform));
    var panel = losingBlockView.GetComponent<UIPanel>();
    // Panel order 10 and text depth 11 on the same layer keep the tile numbers drawn above the
    // block.
    panel.sortingLayerName = "PanelNormal";
    panel.useSortingOrder = true;
    panel.sortingOrder = 10;
    foreach (var tileView in losingBlockView.GetTiles()) {
      tileView.SetTextSortingLayer("PanelNormal");
      tileView.SetTextDepth(11);
    }
    losingBlockView.DisableTouch();
    var scale = 0.5f;
    losingBlockView.transform.localScale = new Vector3(scale, scale, scale);
    // This name lets the next Show find and remove the view.
    losingBlockView.name = kLosingBlockName;
  }

  private void CreateExceededClusterTile(BoardTileCluster _cluster) {
    var tileView = ViewFactory.CreateTileView(new BoardTile(new Tile(_cluster.BaseType), 0, 0), m_losingClusterContainer);
    // A single tile of the cluster's base type, with the cluster size as its text.
    tileView.SetText(_cluster.Count.ToString());
    tileView.SetTextSortingLayer("PanelNormal");
    tileView.SetTextDepth(11);
    tileView.DisableTouch();
    tileView.name = "tile";
  }

  private void ShowBestScoreLabel(bool _doShow) {
    m_bestScoreLabel.gameObject.SetActive(_doShow);
  }

  private void BringPanelsIn() {
    SoundMgr.Play("ResultsPanelsIn");
    ViewHelper.BringPanelsIn(m_topPanel, m_bottomPanel, OnPanelsInFinished);
  }

  private void SendPanelsOut(EventDelegate.Callback _onFinish) {
    SoundMgr.Play("ResultsPanelsOut");
    ViewHelper.SendPanelsOut(m_topPanel, m_bottomPanel, _onFinish);
  }

  private void OnRestartClicked() {
    // The panels slide out before the replay event is sent and the panel closes in place.
    DispatchEvent(new ResultResetAnimsStartedEvent());
    SendPanelsOut(delegate {
      DispatchEvent(new ReplayGameEvent(false));
      CloseInPlace("auto");
    });
  }

  private void OnHomeClicked() {
    DispatchEvent(new QuitGameEvent());
  }

  private void OnRemoveAdsClicked() {
    BuyIAPItem("RemoveAds");
  }

  private void OnShopClicked() {
    PanelFactory.CreateThemeShopPanel();
  }

  private void OnShareClicked() {
    DispatchEvent(new ShareResultEvent());
  }

  public void OnButtonClicked(UIButton _btn) {
    // Buttons are matched by reference. Each match logs an analytics name and then runs its
    // handler; an unknown button does nothing.
    if (_btn == m_restartButton) {
      U13Analytics.Instance.ButtonPressed("Restart");
      OnRestartClicked();
    } else if (_btn == m_homeButton) {
      U13Analytics.Instance.ButtonPressed("Home");
      OnHomeClicked();
    } else if (_btn == m_removeAdsButton) {
      U13Analytics.Instance.ButtonPressed("RemoveAds");
      OnRemoveAdsClicked();
    } else if (_btn == m_shopButton) {
      U13Analytics.Instance.ButtonPressed("ThemeShop");
      OnShopClicked();
    } else if (_btn == m_shareButton) {
      U13Analytics.Instance.ButtonPressed("ShareResults");
      OnShareClicked();
    }
  }

  /// <summary>
  /// Back acts like Home.
  /// </summary>
  protected override void OnBackBtnPressed() {
    OnHomeClicked();
  }

  public override string ToString() {
    return String.Format("[ResultPanel]");
  }

  private const string kLosingBlockName = "losing_block";
  private const string kLosingClusterName = "losing_cluster";
}
