/*
 * Instantiates UI panels as children of the current scene's parent object and returns their
 * controller component. Most factories load a prefab by panel ID from Resources under
 * Prefabs/Panels through LoadAndCreatePanel, then call the panel's Init. The theme shop goes
 * through CreatePanel and the resource cache instead. All generic dialogs share one GenericPanel
 * prefab and differ only in the type string, button layout, icon and color theme passed on.
 * Created objects are renamed to their panel ID, which UpdateProgressPanel depends on to find an
 * existing progress panel by name.
 */
using System;
using UnityEngine;

using ValleRia.Unity;

public static class PanelFactory {
    public static ThemeShopPanel CreateThemeShopPanel() {
        // Uses the cached prefab resource ID, while the instance is still named ThemeShopPanel.
        return CreatePanel<ThemeShopPanel>("ThemeShopPanel", "prefab:theme_shop");
    }

    public static DeveloperPanel CreateDeveloperPanel() {
        return LoadAndCreatePanel<DeveloperPanel>("DeveloperPanel");
    }

    public static PauseGamePanel CreatePauseGamePanel() {
        return LoadAndCreatePanel<PauseGamePanel>("PauseGamePanel");
    }

    public static OptionsPanel CreateOptionsPanel() {
        return LoadAndCreatePanel<OptionsPanel>("OptionsPanel");
    }

    public static CreditsPanel CreateCreditsPanel() {
        return LoadAndCreatePanel<CreditsPanel>("CreditsPanel");
    }

    public static CoinBalancePanel CreateCoinBalancePanel(int _coins) {
        CoinBalancePanel coinBalancePanel = LoadAndCreatePanel<CoinBalancePanel>("CoinBalancePanel");
        coinBalancePanel.name = "CoinBalancePanel";
        coinBalancePanel.Init(_coins);
        return coinBalancePanel;
    }

    public static GenericPanel CreateExtraLifePanel(PanelButtonType _type, string _message, Action<GenericPanelChoiceEvent> _callback = null,
            string _referrer = null) {
        // Passes the ExtraLifePanel type string with no context.
        GenericPanel panel = CreateGenericPanel(
                "ExtraLifePanel",
                _type,
                _message,
                _callback,
                null,
                _referrer);
        // Chained call that sets the icon first, then the extra-life color theme.
        panel.ShowIcon("clover_colored_large")
                .SetTheme(PanelColorTheme.ExtraLife);

        return panel;
    }

    /// <summary>
    /// Unlike the other themed dialogs, this one forwards a context, which defaults to BlockSwap.
    /// </summary>
    public static GenericPanel CreateSwapBlocksPanel(PanelButtonType _type, string _message, string _context = "BlockSwap",
            Action<GenericPanelChoiceEvent> _callback = null, string _referrer = null) {
        GenericPanel panel = CreateGenericPanel(
                "BlockSwapPanel",
                _type,
                _message,
                _callback,
                _context,
                _referrer);
        panel.ShowIcon("blockRefresh")
                .SetTheme(PanelColorTheme.SwapBlocks);

        return panel;
    }

    /// <summary>
    /// Overload that uses the plain GenericPanel type string.
    /// </summary>
    public static GenericPanel CreateGenericPanel(PanelButtonType _type, string _message, Action<GenericPanelChoiceEvent> _callback = null,
            string _context = null, string _referrer = null) {
        return CreateGenericPanel("GenericPanel", _type, _message, _callback, _context, _referrer);
    }

    public static GenericPanel CreateGenericPanel(string _genericType, PanelButtonType _type, string _message,
            Action<GenericPanelChoiceEvent> _callback = null, string _context = null, string _referrer = null) {
        // Always the GenericPanel prefab; _genericType only reaches Init and never changes which
        // prefab loads.
        GenericPanel panel = LoadAndCreatePanel<GenericPanel>("GenericPanel");
        panel.Init(_genericType, _type, _message, _callback, _context, _referrer);
        SWLogger.Info($"Created GenericPanel of type [{_type}] --> {_message} Context={_context}, Referrer={_referrer}");
        return panel;
    }

    public static GenericPanel CreateInfoPanel(string _message, Action<GenericPanelChoiceEvent> _callback = null,
            string _context = null, string _referrer = null) {
        // An info panel is a generic panel with the Yes button layout.
        return CreateGenericPanel(PanelButtonType.Yes, _message, _callback, _context, _referrer);
    }

    public static GenericPanel CreateOKCancelPanel(string _message, Action<GenericPanelChoiceEvent> _callback = null,
            string _context = null, string _referrer = null) {
        return CreateGenericPanel(PanelButtonType.OKCancelType, _message, _callback, _context, _referrer);
    }

    public static GenericPanel CreateRateAppPanel(PanelButtonType _type, string _message,
            Action<GenericPanelChoiceEvent> _callback = null, string _referrer = null) {
        GenericPanel panel = CreateGenericPanel(
                "RateAppPanel",
                _type,
                _message,
                _callback,
                null,
                _referrer);
        panel.ShowIcon("icon_rate_app")
                .SetTheme(PanelColorTheme.RateApp);

        return panel;
    }

    public static ProgressPanel CreateProgressPanel(string _message, string _context = null) {
        ProgressPanel progressPanel = LoadAndCreatePanel<ProgressPanel>("ProgressPanel");
        progressPanel.Init(_message, _context);
        return progressPanel;
    }

    /// <summary>
    /// Reuses an active object named ProgressPanel or creates one with no context. With none
    /// present, a call with "Loading" and 0.5 creates the panel, sets the message again and sets
    /// progress to 0.5.
    /// </summary>
    public static ProgressPanel UpdateProgressPanel(string _message, float _progress) {
        ProgressPanel progressPanel;
        GameObject go = GameObject.Find("ProgressPanel");
        if (go == null) {
            progressPanel = CreateProgressPanel(_message);
        } else {
            progressPanel = go.GetComponent<ProgressPanel>();
        }

        progressPanel.UpdateMessage(_message);
        progressPanel.UpdateProgress(_progress);
        return progressPanel;
    }


    /// <summary>
    /// The path is Prefabs/Panels/ plus the ID, so CreatePauseGamePanel loads
    /// Prefabs/Panels/PauseGamePanel. The prefab root must carry a T component, because the result
    /// is renamed right away.
    /// </summary>
    public static T LoadAndCreatePanel<T>(string _panelID) where T : MonoBehaviour {
        var _obj = Resources.Load<GameObject>("Prefabs/Panels/" + _panelID);
        var _newPanelInst = NGUITools.AddChild(SceneViewUtils.CurrentSceneParent, _obj);
        var _panel = _newPanelInst.GetComponent<T>();
        // Setting a component's name renames its GameObject, which is what makes the instance
        // findable by panel ID.
        _panel.name = _panelID;
        return _panel;
    }

    public static T CreatePanel<T>(string _panelID, string _prefabResourceID) where T : AbstractPanel {
        var _obj = NGUITools.AddChild(SceneViewUtils.CurrentSceneParent, ResourceCache.GetGameObj(_prefabResourceID));
        var _panel = _obj.GetComponent<T>();
        // Names the instance with the panel ID rather than the resource ID.
        _obj.name = _panelID;
        return _panel;
    }
}
