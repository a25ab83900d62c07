// Test helper: stands in for GameScene, whose scene objects are not written. Added under "UI Root"
// when the game scene loads, it does for the model what GameScene does and no more: on waking it
// takes the GameSceneViewModel that PlaySession left in VolatileObjectStorage and joins the game to
// it (the AddDelegates of GameSceneViewModel.Initialize; the rest of Initialize builds the views),
// records what the view model and the session report, and ends the lose sequence as GameScene's
// animations would: lost -> LoseReasonSeqCompleted after ViewConsts.DelayOnLose, ApplyExtraLife ->
// ExtraLifeAnimCompleted, ApplyGameOver -> LoseFullSeqCompleted.
using System.Collections.Generic;
using UnityEngine;
using ValleRia.Actions;
using ValleRia.Application;
using ValleRia.Events;
using ValleRia.Scenes;

public class GameSceneStandIn : MonoBehaviour, IScene
{
    public static GameSceneStandIn Current;

    public readonly List<string> SceneEvents = new List<string>();
    // what the view model reported to this game's view
    public GameSceneViewModel ViewModel;
    public int Batches;
    public List<BlockPlacement> Refused;
    public List<IList<BonusInfo>> Bonuses;
    public List<SignificantEvent> Significant;
    public bool ResultsShown;

    private EventDispatcher m_dispatcher = new EventDispatcher();
    private IAction m_loseSeq;

    /// <summary>Adds the stand-in to each game scene that loads from now on (null: no more).</summary>
    public static void Install(bool _on) {
        AppHarness.AddSceneObjects = !_on ? (System.Action<string>)null : _name => {
            if (_name == SceneNameProvider.GetNameFor("Game")) {
                Current = new GameObject("UI Root").AddComponent<GameSceneStandIn>();
            }
        };
    }

    public Game Game {
        get { return (Game)Private.Field(ViewModel, "m_game"); }
    }

    public string Name { get { return "Game"; } }

    private void Awake() {
        Batches = 0;
        Refused = new List<BlockPlacement>();
        Bonuses = new List<IList<BonusInfo>>();
        Significant = new List<SignificantEvent>();
        ResultsShown = false;
        ViewModel = ServicesByType.GetService<VolatileObjectStorage>().ExtractObject<GameSceneViewModel>(null);
        Private.Call(ViewModel, "AddDelegates");
        ViewModel.onNewBlocksCreated += () => Batches++;
        ViewModel.onBlockPlacedOnBoardSuccess += _p => { };
        ViewModel.onBlockPlacedOnBoardFailure += _p => Refused.Add(_p);
        ViewModel.onScoreChanged += (_score, _bonuses) => Bonuses.Add(_bonuses);
        ViewModel.onSignificantEvent += (_event, _info) => Significant.Add(_event);
        ViewModel.onResultsWillShow += () => ResultsShown = true;
        ViewModel.onGameLost += _conditions => m_loseSeq = DelayedActions.Execute(() => DispatchEvent(new LoseReasonSeqCompletedEvent()), ViewConsts.DelayOnLose);
    }

    public void notify(Event _event) {
        SceneEvents.Add(_event.type);
        if (_event.type == "ReplayGame") {
            Cleanup();
            Awake();
        } else if (_event.type == "ApplyExtraLife") {
            DispatchEvent(new ExtraLifeAnimCompletedEvent());
        } else if (_event.type == "ApplyGameOver") {
            DispatchEvent(new LoseFullSeqCompletedEvent());
        }
    }

    public void Ready() { }

    public void Cleanup() {
        if (m_loseSeq != null) {
            m_loseSeq.Abort();
        }
    }

    public void AddListener(IEventReceiver _listener) { m_dispatcher.AddListener(_listener); }
    public void AddListener(IEventReceiver _listener, int _priority) { m_dispatcher.AddListener(_listener, _priority); }
    public void RemoveListener(IEventReceiver _listener) { m_dispatcher.RemoveListener(_listener); }
    public bool HasListener(IEventReceiver _listener) { return m_dispatcher.HasListener(_listener); }
    public void DispatchEvent(Event _event) { m_dispatcher.DispatchEvent(_event); }
}
