/*
 * Runs the application's flow from start-up to play. It starts AppSetup and, once an
 * AppSetupProgress reports every counted step finished, opens the main menu. It listens to Scenes,
 * which passes on what the current scene dispatches: the main menu's StartGameEvent becomes a
 * PlaySession, resumed from the stored savegame where there is one. It listens to that session:
 * ReplayGame starts a new session and PlaySessionComplete ends it and goes back to the main menu.
 */
using ValleRia.Application;
using ValleRia.Events;

public class AppFlowCoordinator : IEventReceiver {
    private PlaySession m_session;

    public void StartApplication() {
        Scenes.Instance.AddListener(this);
        AppSetup.Instance.AddListener(this);
        AppSetup.Instance.SetupApplication();
    }

    void HandleSetupProgress(AppSetupProgress _event) {
        if (!_event.IsComplete()) {
            return;
        }
        AppSetup.Instance.RemoveListener(this);
        Scenes.Instance.GoToScene(SceneName.MainMenu);
    }

    void HandleStartGame() {
        ISavegame savegame = SaveStorage.Load();
        StartSession(savegame, savegame != null ? AnalyticsConsts.value_Referrer_Savegame : AnalyticsConsts.value_Referrer_MainMenu);
    }

    /// <summary>
    /// The new game starts empty: a savegame still stored from an abandoned game is deleted.
    /// </summary>
    void HandleReplayGame(ReplayGameEvent _event) {
        SaveStorage.Delete();
        StartSession(null, _event.Aborted ? AnalyticsConsts.value_Referrer_AbortAndRestart : AnalyticsConsts.value_Referrer_Replay);
    }

    void HandleSessionComplete() {
        EndSession();
        Scenes.Instance.GoToScene(SceneName.MainMenu);
    }

    void StartSession(ISavegame _savegame, string _referrer) {
        EndSession();
        m_session = new PlaySession(_savegame, _referrer);
        m_session.AddListener(this);
        m_session.Start();
    }

    void EndSession() {
        if (m_session == null) {
            return;
        }
        m_session.RemoveListener(this);
        m_session.Destroy();
        m_session = null;
    }

    ISavegameStorage SaveStorage {
        get { return ServicesByType.GetService<ISavegameStorage>(); }
    }

    public void notify(Event _ev) {
        if (_ev.type == AppSetupProgress.EVENT_ID) {
            HandleSetupProgress(_ev as AppSetupProgress);
        } else if (_ev.type == StartGameEvent.EVENT_ID) {
            HandleStartGame();
        } else if (_ev.type == ReplayGameEvent.EVENT_ID) {
            HandleReplayGame(_ev as ReplayGameEvent);
        } else if (_ev.type == PlaySessionCompleteEvent.EVENT_ID) {
            HandleSessionComplete();
        }
    }
}
