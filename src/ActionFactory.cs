/*
 * The game's ready-made UI actions: loading indicator, info and progress panels, and an action that
 * runs one of two actions depending on whether the backend can be reached.
 */
using System;
using ValleRia.Actions;
using ValleRia.Application;
using ValleRia.Localization;
using ValleRia.Network.Connectivity;

public static class ActionFactory {
    private const string kNoConnectionMessage = "msgLuminusServerUnavailable";
    private const string kInfoPanelPrefab = "Prefabs/Panels/GenericPanel";

    public static IAction GetShowLoadingIndicator() {
        return new ShowLoadingIndicator();
    }

    public static IAction GetHideLoadingIndicator() {
        return new HideLoadingIndicator();
    }

    public static IAction GetShowInfoPanel(string _message, Action<GenericPanelChoiceEvent> _callback) {
        return new ShowInfoPanel(_message, _callback);
    }

    public static IAction GetUpdateProgressPanel(string _message, float _progress) {
        return new UpdateProgressPanel(_message, _progress);
    }

    public static IAction GetCloseProgressPanel() {
        return new ClosePanelByName(PanelName.Progress);
    }

    /// <summary>
    /// Runs _onConnection when the backend can be reached, else _onNoConnection (by default an info
    /// panel saying the server can't be reached). The detector defaults to the app's backend
    /// connectivity detector.
    /// </summary>
    public static IAction GetConnectionBasedAction(IAction _onConnection, IAction _onNoConnection, IBroadcastingDetector _detector) {
        IBroadcastingDetector detector = _detector ?? ServicesByID.GetService<IBroadcastingDetector>(ServicesConsts.kDradatiaConnectivityDetector);
        IAction onNoConnection = _onNoConnection ?? GetShowInfoPanel(Localizer.GetText(kNoConnectionMessage), null);
        return new ConnectorBasedDualAction(detector, _onConnection, onNoConnection);
    }

    /// <summary>
    /// Whether panels can be shown: a scene is loaded to hold them and the panel prefabs are there.
    /// </summary>
    public static bool CanShowPanels {
        get { return Scenes.Instance.CurrentScene != null && UnityEngine.Resources.Load<UnityEngine.GameObject>(kInfoPanelPrefab) != null; }
    }
}
