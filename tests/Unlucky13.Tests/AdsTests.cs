// Ads (issue 6) through Ads and PlaySession as the program joins them: the app is started, a game is
// started by the main menu's StartGameEvent, and the ads go through the Fyber and Pollfish stand-ins.
// Scenes and panels are not written: a bare IScene under "UI Root" stands in for GameScene (it keeps
// what PlaySession sends the scene and dispatches what GameScene would); where a panel's button
// would answer, the test calls the handler that the button's callback calls, and a panel that the
// code keeps is built with ScreenParts.Make.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FyberPlugin;
using UnityEngine;
using ValleRia.Ads;
using ValleRia.Ads.Events;
using ValleRia.Application;
using ValleRia.Events;
using ValleRia.Games.Flags;
using ValleRia.Scenes;
using ValleRia.Unity.Ads.Networks;
using Xunit;
using Event = ValleRia.Events.Event;

public class AdsTests
{
    private static IAdPublisher Ads { get { return ServicesByType.GetService<IAdPublisher>(); } }

    /// <summary>From the process start: when (Time.time) the Fyber stand-in made each ad available, and when each scene first loaded.</summary>
    private static readonly List<KeyValuePair<float, AdFormat>> s_fetched = new List<KeyValuePair<float, AdFormat>>();
    private static readonly Dictionary<string, float> s_firstLoaded = new Dictionary<string, float>();

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void RecordFromStart() {
        FyberCallback.AdAvailable += _ad => s_fetched.Add(new KeyValuePair<float, AdFormat>(Time.time, _ad.AdFormat));
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (_scene, _mode) => {
            if (!s_firstLoaded.ContainsKey(_scene.name)) s_firstLoaded[_scene.name] = Time.time;
        };
    }

    [Fact]
    public void StartUpStartsTheNetworksWithTheConfiguredKeysAndCachesTheBannerAndTheExtraLifeVideoAfterTheFyberDelay() {
        AppHarness.StartUp();
        float delay = (float)FyberConsts.DelayBeforeRequests.TotalSeconds;
        float earliest = s_firstLoaded["PreloaderScene"] + delay, latest = s_firstLoaded[AppHarness.MainMenuScene] + delay + 2f;
        AppHarness.RunUntil(() => Time.time > latest, latest);
        // the first of each comes after the delay (counted from the backend's readiness, during the
        // preloader), unless a game, which caches both too, came first
        float firstGame;
        earliest = Math.Min(earliest, s_firstLoaded.TryGetValue("GameScene", out firstGame) ? firstGame : earliest);
        foreach (AdFormat format in new[] { AdFormat.BANNER, AdFormat.REWARDED_VIDEO }) {
            Assert.InRange(s_fetched.Where(_f => _f.Value == format).Select(_f => _f.Key).DefaultIfEmpty(float.MaxValue).Min(), earliest, latest);
        }
        Assert.Equal(new[] { AppConfig.FYBER_APP_ID, AppConfig.FYBER_SEC_TOKEN, AppConfig.POLLFISH_KEY }, new[] { Fyber.AppId, Fyber.SecurityToken, Pollfish.ApiKey });
    }

    [Fact]
    public void TheBannerShowsWhenAGameStartsAndNotAfterTheGameOrOnTheMainMenu() {
        List<BannerAd> banners = new List<BannerAd>();
        Action<Ad> onAvailable = _ad => { if (_ad is BannerAd) banners.Add((BannerAd)_ad); };
        FyberCallback.AdAvailable += onAvailable;
        try {
            // a game quit before its banner was due: none comes on the main menu
            using (PlayedGame game = new PlayedGame(0)) {
                game.QuitToMainMenu();
                Assert.False(AppHarness.RunUntil(() => banners.Any(_b => _b.Showing), 11f), "a banner on the main menu");
            }
            using (PlayedGame game = new PlayedGame(0)) {
                Assert.True(AppHarness.RunUntil(() => banners.Any(_b => _b.Showing), 11f), "no banner in the game");
                game.LoseAndAskForResults();
                Assert.True(AppHarness.RunUntil(() => !banners.Any(_b => _b.Showing), 2f), "the banner stayed after the game");
            }
        } finally {
            FyberCallback.AdAvailable -= onAvailable;
        }
    }

    [Fact]
    public void TheResultsInterstitialPlaysAndTheResultsFollow() {
        using (PlayedGame game = new PlayedGame(0)) {
            // the results stop the banner that the game cached, which drops it from the cache
            Assert.True(AppHarness.RunUntil(() => Ads.GetAvailableAdsAtPlacement("InGameBanner") == 1, 2f));
            int bannerDuringAd = -1;
            EventReceiver<VideoAdStarted> onStarted = new EventReceiver<VideoAdStarted>(_e => bannerDuringAd = Ads.GetAvailableAdsAtPlacement("InGameBanner"));
            Ads.AddListener(onStarted);
            game.LoseAndAskForResults();
            Assert.True(AppHarness.RunUntil(() => game.AdEvents.Contains("VideoAdClosed ResultsInterstitial fyber"), 2f));
            Ads.RemoveListener(onStarted);
            Assert.Equal(new[] { "VideoAdStarted ResultsInterstitial fyber", "AdShowResult ResultsInterstitial fyber True" }, game.AdEvents.Take(2));
            Assert.Equal(1, bannerDuringAd);
            Assert.Equal(0, Ads.GetAvailableAdsAtPlacement("InGameBanner"));
        }
    }

    [Fact]
    public void TheResultsFollowWithoutAnAdWhenRemoveAdsIsOwnedOrTheSessionMinimumIsNotReached() {
        foreach (bool removeAds in new[] { true, false }) {
            using (PlayedGame game = new PlayedGame(0)) {
                Assert.True(AppHarness.RunUntil(() => Ads.GetAvailableAdsAtPlacement("InGameBanner") == 1, 2f));
                StandardAdPlacement interstitial = (StandardAdPlacement)Ads.GetAdPlacement("ResultsInterstitial");
                int minSession = interstitial.MinSession;
                if (removeAds) {
                    Brimenex.Core.Luminus.Instance.UserStateMgr.AddResourceCount("RemoveAds", 1);
                } else {
                    interstitial.MinSession = ValleRia.Core.SW.AppHelper.SessionID + 1;
                }
                try {
                    game.LoseAndAskForResults();
                    // the results stop the banner, which drops it from the cache
                    Assert.True(AppHarness.RunUntil(() => Ads.GetAvailableAdsAtPlacement("InGameBanner") == 0, 2f), "no results");
                    AppHarness.RunUntil(() => false, 0.2f);
                    Assert.DoesNotContain(game.AdEvents, _e => _e.StartsWith("VideoAdStarted"));
                } finally {
                    if (removeAds) {
                        Brimenex.Core.Luminus.Instance.UserStateMgr.AddResourceCount("RemoveAds", -1);
                    }
                    interstitial.MinSession = minSession;
                }
            }
        }
    }

    [Fact]
    public void TheExtraLifeVideoGivesAnExtraLifeForThisGameAndASkippedOneNone() {
        using (PlayedGame game = new PlayedGame(1)) {
            game.AnswerExtraLifePanel(ContentType.Ad);
            Assert.True(AppHarness.RunUntil(() => game.AdEvents.Contains("AdShowResult ExtraLifeReward fyber True ExtraLifeReward"), 3f));
            Assert.Equal(ApplyExtraLifeEvent.EVENT_ID, game.SceneAnswerToLoss());
        }
        Action<Ad> closeEarly = _ad => _ad.CloseEarly();
        FyberCallback.AdStarted += closeEarly;
        try {
            using (PlayedGame game = new PlayedGame(1)) {
                game.AnswerExtraLifePanel(ContentType.Ad);
                Assert.True(AppHarness.RunUntil(() => game.AdEvents.Contains("AdSkip ExtraLifeReward fyber"), 3f));
                Assert.Equal(ApplyGameOverEvent.EVENT_ID, game.SceneAnswerToLoss());
            }
        } finally {
            FyberCallback.AdStarted -= closeEarly;
        }
    }

    [Fact]
    public void ASurveyForAnExtraLifeGivesOne() {
        using (PlayedGame game = new PlayedGame(1)) {
            // what AskIsUserWantsExtraLife reads to offer the survey
            Assert.True(AppHarness.RunUntil(() => Ads.GetAvailableAdsAtPlacement("ExtraLifeReward", "pollfish") > 0, 2f));
            game.AnswerExtraLifePanel(ContentType.Survey);
            Assert.True(AppHarness.RunUntil(() => game.AdEvents.Contains("AdShowResult ExtraLifeReward pollfish True ExtraLifeReward"), 3f));
            Assert.Equal("VideoAdStarted ExtraLifeReward pollfish", game.AdEvents[0]);
            Assert.Equal(ApplyExtraLifeEvent.EVENT_ID, game.SceneAnswerToLoss());
        }
    }

    [Fact]
    public void TheBlockSwapVideoSwapsTheBlocks() {
        using (PlayedGame game = new PlayedGame(0)) {
            // the swap button's request caches the video and asks with the swap panel, which can't be
            // made here: the test gives the request a panel built as its prefab would be
            Assert.Throws<ArgumentException>(() => game.Scene.DispatchEvent(new SwapBlocksButtonClickedEvent()));
            object purchases = Private.Field(game.Session, "m_blockSwapProvider");
            GenericPanel panel = ScreenParts.Make<GenericPanel>();
            panel.Init("BlockSwapPanel", PanelButtonType.Video | PanelButtonType.BuyWithCoins, "msgGetBlockRefresh", null, "BlockSwap");
            purchases.GetType().GetField("m_panel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(purchases, panel);
            Assert.True(AppHarness.RunUntil(() => Ads.GetAvailableAdsAtPlacement("BlockSwapReward") > 0, 2f));
            Block[] before = game.ViewModel.AvailableBlocks.ToArray();
            Private.Call(purchases, "OnUserAccept", PanelButtonType.Video); // the panel's video button
            Assert.True(AppHarness.RunUntil(() => game.AdEvents.Contains("AdShowResult BlockSwapReward fyber True SwapBlocks"), 3f));
            Assert.Contains(game.Scene.Received, _e => _e.type == PrepareForBlockSwapEvent.EVENT_ID);
            Assert.True(AppHarness.RunUntil(() => !game.ViewModel.AvailableBlocks.Intersect(before).Any(), 2f), "the blocks were not swapped");
            Assert.True(panel == null, "the swap panel stayed open");
        }
    }

    [Fact]
    public void ShowAdActionFinishesAfterTheAdItShows() {
        using (PlayedGame game = new PlayedGame(0)) {
            CacheAt("ResultsInterstitial");
            ShowAdAction action = new ShowAdAction("ResultsInterstitial");
            action.Execute();
            Assert.True(AppHarness.RunUntil(() => action.State == ValleRia.Actions.ActionState.Complete, 2f), "the action never finished");
            Assert.Contains("AdShowResult ResultsInterstitial fyber True", game.AdEvents);
            Assert.False(Ads.HasListener(action));
        }
    }

    [Fact]
    public void RewardedAdsCompleteOnceFailOnceAndAFailedRewardRuleReachesTheStoreAsAFailure() {
        using (PlayedGame game = new PlayedGame(0)) {
            List<string> received = new List<string>();
            EventReceiver record = new EventReceiver(_e => received.Add(_e.type));
            StoreClient store = new StoreClient(StoreActionProviderFactory.GetInGameStoreProvider("AdsTests"));
            store.AddListener(record);
            try {
                CacheAt("BlockSwapReward");
                Assert.True(store.ShowRewardedAd(1, "BlockSwapReward", "SwapBlocks", 1));
                Assert.True(AppHarness.RunUntil(() => received.Contains(RewardedAdsShownCompletely.EVENT_ID), 2f));
                // the backend refuses the reward of a resource it doesn't know
                U13BrimenexHelper.Instance.ExecuteWatchRewardedVideoRule("NoSuchResource");
                Assert.True(AppHarness.RunUntil(() => received.Contains(RewardedAdsFailure.EVENT_ID), 2f));
                Assert.DoesNotContain(RewardedAdsSuccess.EVENT_ID, received);
            } finally {
                store.Destroy();
            }

            // two ads wanted, one at hand: the second can't show and the player fails once; a video
            // shown later elsewhere rewards nothing
            received.Clear();
            RewardedAdPlayer player = new RewardedAdPlayer(2, "BlockSwapReward", "SwapBlocks", 1);
            player.AddListener(record);
            CacheAt("BlockSwapReward");
            player.StartShowing();
            Assert.True(AppHarness.RunUntil(() => received.Contains(RewardedAdsFailedToComplete.EVENT_ID), 2f));
            CacheAt("ExtraLifeReward");
            Ads.DisplayRewardedVideoAtPlacement("ExtraLifeReward", "ExtraLifeReward", "fyber");
            Assert.True(AppHarness.RunUntil(() => game.AdEvents.Contains("VideoAdClosed ExtraLifeReward fyber"), 2f));
            Assert.Equal(new[] { RewardedAdsFailedToComplete.EVENT_ID }, received);
        }
    }

    private static void CacheAt(string _placementID) {
        Ads.CacheAdAtPlacement(_placementID, "fyber");
        Assert.True(AppHarness.RunUntil(() => Ads.GetAvailableAdsAtPlacement(_placementID, "fyber") > 0, 2f));
    }

    /// <summary>
    /// A game played with the tutorial done and the given number of games behind, started as the main
    /// menu starts it; Dispose ends it as the pause panel's quit does and restores what it changed.
    /// </summary>
    private sealed class PlayedGame : IDisposable
    {
        public readonly List<string> AdEvents = new List<string>();
        public StandInScene Scene { get { return Scenes.Instance.CurrentSceneName == SceneName.Game ? (StandInScene)Scenes.Instance.CurrentScene : null; } }
        public readonly PlaySession Session;
        public GameSceneViewModel ViewModel { get { return Scene.ViewModel; } }
        private readonly Dictionary<string, bool> m_flags = new Dictionary<string, bool>();
        private readonly IReadOnlyAppStats m_stats;
        private readonly EventReceiver m_adListener;
        private readonly bool m_musicMuted;

        public PlayedGame(int _gamesPlayed) {
            AppHarness.StartUp();
            IFlagMgr flags = ServicesByType.GetService<IFlagMgr>();
            foreach (string section in TutorialConsts.AllTutorialSections) {
                m_flags[section] = flags.GetFlag(section);
                flags.SetFlagValue(section, true);
            }
            StorageBasedStats stats = new StorageBasedStats();
            m_stats = stats.ReadAll();
            stats.GamesPlayed = _gamesPlayed;

            m_adListener = new EventReceiver(_e => AdEvents.Add(Describe(_e)));
            Ads.AddListener(m_adListener);
            // a loaded game or main menu scene gets a stand-in scene script while the game runs
            AppHarness.AddSceneObjects = _name => new GameObject("UI Root").AddComponent<StandInScene>().Name = _name == "GameScene" ? SceneName.Game : SceneName.MainMenu;
            Scenes.Instance.notify(new StartGameEvent());
            Assert.True(AppHarness.RunUntil(() => Scene != null, 2f), "the game scene was not loaded");
            m_musicMuted = DarkTonic.MasterAudio.PersistentAudioSettings.MusicMuted;
            Session = (PlaySession)Private.Field(Private.Field(GameObject.Find("AppInitializer").GetComponent<AppInitializer>(), "m_coordinator"), "m_session");
        }

        /// <summary>
        /// Answers the extra-life panel that PlaySession opens at the start of a game (it can't be made
        /// here) with its video or survey button, as the panel's callback does.
        /// </summary>
        public void AnswerExtraLifePanel(ContentType _content) {
            AppHarness.RunUntil(() => false, 1.5f); // the panel comes 1.3 s after the scene is ready
            AdEvents.Clear();
            Private.Call(Session, "HandleExtraLifeUserResponse", true, _content);
        }

        /// <summary>What PlaySession sends the scene when GameScene reports the game's lose sequence.</summary>
        public string SceneAnswerToLoss() {
            Scene.Received.Clear();
            Scene.DispatchEvent(new LoseReasonSeqCompletedEvent());
            return Scene.Received.Select(_e => _e.type).Single(_t => _t == ApplyExtraLifeEvent.EVENT_ID || _t == ApplyGameOverEvent.EVENT_ID);
        }

        /// <summary>Plays until the game is lost, then sends what GameScene sends after its lose sequences.</summary>
        public void LoseAndAskForResults() {
            for (int i = 0; i < 1000 && !ViewModel.IsGameOver(); i++) {
                if (i % 10 == 0) {
                    ViewModel.ApplyCheat(CheatMethod.FillBoard, 0.9f);
                }
                Block block = ViewModel.AvailableBlocks.FirstOrDefault();
                Point[] fit = block == null ? new Point[0] : Fits(block).Take(1).ToArray();
                if (fit.Length > 0) {
                    ViewModel.PlaceBlock(block, fit[0]);
                } else {
                    ViewModel.ApplyCheat(CheatMethod.GenerateNewBlocks);
                }
            }
            Assert.True(ViewModel.IsGameOver(), "the game was not lost");
            AdEvents.Clear();
            AppHarness.RunUntil(() => false, 0.5f); // GameScene's lose sequences
            Scene.DispatchEvent(new LoseReasonSeqCompletedEvent());
            Scene.DispatchEvent(new LoseFullSeqCompletedEvent());
        }

        private IEnumerable<Point> Fits(Block _block) {
            for (int x = -4; x < 20; x++) {
                for (int y = -4; y < 20; y++) {
                    if (ViewModel.CanPlaceBlock(_block, new Point(x, y))) {
                        yield return new Point(x, y);
                    }
                }
            }
        }

        /// <summary>Quits as the pause panel does; the main menu gets a stand-in scene script too.</summary>
        public void QuitToMainMenu() {
            Scenes.Instance.notify(new QuitGameEvent());
            Assert.True(AppHarness.RunUntil(() => Scenes.Instance.CurrentSceneName == SceneName.MainMenu, 2f));
        }

        public void Dispose() {
            if (Scene != null) {
                QuitToMainMenu();
            }
            AppHarness.AddSceneObjects = null;
            Scenes.Instance.GoToScene(SceneName.MainMenu); // as before: a main menu without a scene script
            Ads.RemoveListener(m_adListener);
            IFlagMgr flags = ServicesByType.GetService<IFlagMgr>();
            foreach (KeyValuePair<string, bool> flag in m_flags) {
                flags.SetFlagValue(flag.Key, flag.Value);
            }
            new StorageBasedStats().WriteAll(m_stats);
            // an extra life's info panel can't be made here: its exception ends the ad's report before VideoAdClosed
            DarkTonic.MasterAudio.PersistentAudioSettings.MusicMuted = m_musicMuted;
            Assert.True(AppHarness.RunUntil(() => Scenes.Instance.CurrentLevelName == AppHarness.MainMenuScene && Scenes.Instance.CurrentScene == null, 2f));
        }
    }

    private static string Describe(Event _event) {
        AbstractAdEvent adEvent = _event as AbstractAdEvent;
        AdShowResult result = _event as AdShowResult;
        AdShowAttemptStopped stopped = _event as AdShowAttemptStopped;
        return _event.type + (adEvent != null ? " " + adEvent.Placement + " " + adEvent.Network : string.Empty)
            + (result != null ? " " + result.Success + (result.RewardID != null ? " " + result.RewardID : string.Empty) : string.Empty)
            + (stopped != null ? " " + stopped.Placement : string.Empty);
    }

    /// <summary>
    /// Stands in for the script of GameScene or MainMenuScene: keeps the events the scene is sent and
    /// dispatches what the test makes it dispatch; a game scene takes the view model as GameScene does
    /// and hooks views that draw nothing to it.
    /// </summary>
    private class StandInScene : MonoBehaviour, IScene
    {
        public readonly List<Event> Received = new List<Event>();
        public GameSceneViewModel ViewModel;
        private readonly EventDispatcher m_dispatcher = new EventDispatcher();

        public string Name { get; set; }

        public void Ready() {
            if (Name != SceneName.Game) return;
            ViewModel = ServicesByType.GetService<VolatileObjectStorage>().ExtractObject<GameSceneViewModel>();
            // Initialize without the views, which need prefabs: only its joining of the game to the view model
            Private.Call(ViewModel, "AddDelegates");
            ViewModel.onNewBlocksCreated += () => { };
            ViewModel.onScoreChanged += (_score, _bonuses) => { };
            ViewModel.onBlockPlacedOnBoardSuccess += _placement => { };
            ViewModel.onBlockPlacedOnBoardFailure += _placement => { };
            ViewModel.onGameLost += _conditions => { };
            ViewModel.onResultsWillShow += () => { };
            ViewModel.onSignificantEvent += (_event, _info) => { };
        }

        public void Cleanup() { }
        public void notify(Event _event) { Received.Add(_event); }
        public void AddListener(IEventReceiver _listener) { m_dispatcher.AddListener(_listener); }
        public void AddListener(IEventReceiver _listener, int _priority) { m_dispatcher.AddListener(_listener, _priority); }
        public void RemoveListener(IEventReceiver _listener) { m_dispatcher.RemoveListener(_listener); }
        public bool HasListener(IEventReceiver _listener) { return m_dispatcher.HasListener(_listener); }
        public void DispatchEvent(Event _event) { m_dispatcher.DispatchEvent(_event); }
    }
}
