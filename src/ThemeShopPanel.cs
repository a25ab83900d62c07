/*
 * Lists theme shop items in a scrolling grid and lets the player select, unlock or buy each theme.
 * AwakeCustom records the active theme, shows the coin balance and builds one ThemeShopItem per
 * shop resource, wiring its select, unlock and purchase events to this panel. Unlock and purchase
 * successes arrive through NotifyCustom and activate the theme, and Refresh makes every item
 * update its state. On close, if the active theme differs from the one at Awake and the scene is
 * "Game", a message says the theme applies from the next game.
 */
using UnityEngine;
using ValleRia.Core;
using ValleRia.Vars;
using ValleRia.Events;
using ValleRia.Tick;
using ValleRia.Localization;
using Brimenex.Content.Core;
using System.Collections.Generic;
 
public class ThemeShopPanel : AbstractShopPanel {
  private static float s_autoScrollStrength = 10000;

  public TMPro.TextMeshPro m_playerCoinsLabel;

  private UIScrollView m_scrollView;
  private UIGrid m_grid;
  private IList<ThemeShopItem> m_tiers;
  private string m_initialTheme;

  public override string PanelID { get { return "ThemeShopPanel"; } }

  protected override void AwakeCustom() {
    m_initialTheme = ThemeSelector.Instance.ActiveThemeName;
    m_scrollView = GetComponentInChildren<UIScrollView>();
    m_grid = m_scrollView.GetComponentInChildren<UIGrid>();
    m_tiers = new List<ThemeShopItem>();
    UpdateElements();
    CreateTiers();
  }

  protected override void EnableShopCustom() {
    Ready();
    EnableIAPs();
    // Scrolling to the active theme is deferred through a TickHelper timeout instead of running
    // during enable.
    TickHelper.SetTimeout(2, delegate {
      ScrollToSelected();
    });
  }

  protected override void OnCloseShopCustom() {
    if (ThemeSelector.Instance.ActiveThemeName == m_initialTheme) {
      return;
    }
    if (Scenes.Instance.CurrentScene.Name != "Game") {
      return;
    }
    PanelFactory.CreateGenericPanel(PanelButtonType.Yes, Localizer.GetFormattedText("msgThemeWillApplyOnNextGame", U13BrimenexHelper.Instance.GetThemeTranslation(ThemeSelector.Instance.ActiveThemeName)));
  }

  protected override void DisableShopCustom() {
  }

  protected override void Refresh() {
    foreach (var t in m_tiers) {
      t.UpdateState();
    }
  }

  private void UpdateElements() {
    m_playerCoinsLabel.text = ViewUtils.FormatBigNumber(U13BrimenexHelper.Instance.GetPlayerCoins());
  }

  private void CreateTiers() {
    var shopItems = U13BrimenexHelper.Instance.GetThemeShopItems();
    // The running index is passed to Init as each item's order.
    var idx = 0;
    foreach (var shopItem in shopItems) {
      var item = CreateShopItemView(shopItem, m_grid.transform, idx++);
      item.OnSelect += OnTierSelectClick;
      item.OnUnlock += OnTierUnlockClicked;
      item.OnPurchase += OnTierPurchaseClick;
      m_tiers.Add(item);
    }
  }

  private ThemeShopItem CreateShopItemView(FriendlyGameResource _resource, Transform _parent, int _order) {
    var prefab = ResourceCache.GetResource<GameObject>("prefab:theme_shop_item");
    var go = NGUITools.AddChild(_parent.gameObject, prefab);
    var view = go.GetComponent<ThemeShopItem>();
    go.name = _resource.Name;
    view.Init(_resource, SW.AppStore.GetProductInfo(_resource.IAPID), _order);
    return view;
  }

  private void CheckActivateTheme(string _resourceID) {
    if (U13BrimenexHelper.Instance.IsFeatureUnlocked(_resourceID)) {
      ActivateTheme(_resourceID);
    }
  }

  /// <summary>
  /// Walks the grid children in order and returns the first whose ThemeID matches, with its child
  /// index in _order; when none matches it returns null with _order set to -1.
  /// </summary>
  private ThemeShopItem GetTierViewByTheme(string _themeID, out int _order) {
    var gridList = m_grid.transform;
    _order = -1;
    for (var i = 0; i < gridList.childCount; ++i) {
      var tierView = gridList.GetChild(i).GetComponent<ThemeShopItem>();
      if (tierView.ThemeID == _themeID) {
        _order = i;
        return tierView;
      }
    }
    return null;
  }

  private void ScrollToSelected() {
    int index;
    var tierView = GetTierViewByTheme(ThemeSelector.Instance.ActiveThemeName, out index);
    // Index 0 is the first tier, so no scroll is needed.
    if (tierView == null ||
      index == 0) {
      return;
    }
    // Example: 10 tiers, a view height of 500 and a cell height of 100 give MaxTiersInScreen 5 and
    // lastSpringPosY 500. A tier at local y -800 gives 800, which is clamped to 500 and becomes
    // 480 after the 20 offset.
    var count = m_grid.GetChildList().Count;
    var tierPos = tierView.transform.localPosition;

    // The position sent to SpringPanel.Begin refers to the bottom of the scroll
    // position relative to the grid, not to the top
    var springPosY = -tierPos.y;

    // The bottom Y that the spring can go to (the last tier)
    var lastSpringPosY = (count - MaxTiersInScreen) * TierHeight;
    if (springPosY > lastSpringPosY) {
      springPosY = lastSpringPosY;
    }

    // We move it up a bit more to arrange the visible parts
    springPosY -= 20;

    SpringPanel.Begin(m_scrollView.gameObject, new Vector2(0f, springPosY), s_autoScrollStrength);
  }

  /// <summary>
  /// Fractional count of tiers that fit in the scroll view's visible height.
  /// </summary>
  private float MaxTiersInScreen { get {
    return m_scrollView.panel.GetViewSize().y / TierHeight;
  } }

  private float TierHeight { get {
    return m_grid.cellHeight;
  } }

  private void ActivateTheme(string _resourceID) {
    // Stores the theme ID mapped from the resource name in the player settings, then Refresh has
    // every item update its state.
    var playerSettings = ValleRia.Application.ServicesByType.GetService<IPlayerSettings>();
    playerSettings.Theme = U13AppConsts.GetThemeIDByResourceName(_resourceID);
    Refresh();
  }

  private void HandleUnlockSuccess(UnlockSuccess _event) {
    var theme = U13AppConsts.GetThemeIDByResourceName(_event.ResourceID);
    if (ThemeInfoProvider.IsThemeName(theme)) {
      ActivateTheme(theme);
    }
  }

  private void HandleIAPSuccess(IAPSuccess _event) {
    var theme = U13AppConsts.GetThemeIDByResourceName(_event.ResourceID);
    if (ThemeInfoProvider.IsThemeName(theme)) {
      ActivateTheme(theme);
      U13RateApp.Instance.HandleUserPurchasedIAP(_event.ResourceID);
    }
  }

  public void OnTierSelectClick(FriendlyGameResource _resource) {
    // Activates only if the feature is already unlocked; otherwise the click does nothing here.
    CheckActivateTheme(_resource.Name);
  }

  public void OnTierUnlockClicked(FriendlyGameResource _resource) {
    UnlockItem(_resource.Name);
  }

  public void OnTierPurchaseClick(FriendlyGameResource _resource) {
    BuyIAPItem(_resource.Name);
  }

  protected override void NotifyCustom(ValleRia.Events.Event _event) {
    // Dispatch is by the event's type string; other types are ignored.
    if (_event.type == "UnlockSuccess") {
      HandleUnlockSuccess(_event as UnlockSuccess);
    } else if (_event.type == "IAPSuccess") {
      HandleIAPSuccess(_event as IAPSuccess);
    }
  }
}
