/*
 * Runs one play session. It builds the Game and its view model, reacts to scene, panel and
 * tutorial events through notify, and drives the extra-life offer, block swaps, savegame upkeep,
 * ads and the results flow. Start must follow construction, and Destroy must follow Start, since
 * it removes the subscriptions Start makes on the game, scenes and panels. Control usually goes
 * from SceneReady, through an optional extra-life offer, to DoStartGame. On a loss,
 * LoseReasonSeqCompleted either spends the extra life or applies game over, and
 * LoseFullSeqCompleted leads to PrepareForResults, an interstitial ad and ShowResults. The
 * m_extraLifeAvailable flag is read and written by the offer, the loss handler and the saved
 * power-up state.
 */
using System;
using System.Diagnostics;
using System.Linq;
using ValleRia.Ads;
using ValleRia.Ads.Events;
using ValleRia.Events;
using ValleRia.Utils;
using ValleRia.Utils.Timeout;
using ValleRia.Localization;
using ValleRia;
using Application = ValleRia.Application;
using ValleRia.Actions;
using ValleRia.Logging;
using ValleRia.Tick;
using Brimenex.State;

public class PlaySession : EventDispatcher, IPowerUpStateInfoProvider, ISavegameMetaProvider, IEventReceiver
{
    /// <summary>
    /// Delay before the in-game banner is shown after a game starts. It is set only once the core
    /// tutorial is complete.
    /// </summary>
    private TimeSpan AdDisplayTimeout = TimeSpan.FromSeconds(10);
    
    private ISavegame m_savegame;
    private Game m_game;
    private GameSceneViewModel m_viewModel;
    private int m_prevBestScore;
    /// <summary>
    /// Snapshot of all-time stats taken at construction, before this game adds to them. It drives
    /// the tutorial config choices and is merged with the current game for achievements.
    /// </summary>
    private IReadOnlyAppStats m_previousAllTimeStats;
    private TutorialMgr m_tutorialMgr;
    private StorageBasedStats m_appStats;
    private string m_referrer;
    /// <summary>
    /// Handle of the pending banner timeout. It is cancelled in Destroy and in PrepareForResults so
    /// the banner does not appear after the game ends.
    /// </summary>
    private TickReceiver m_adDelay;
    private bool m_extraLifeAvailable;
    private PowerUpUseStats m_powerUpStats;
    private BlockSwapPurchaseMgr m_blockSwapProvider;
    private Stopwatch m_stopwatch;
    /// <summary>
    /// Play time already stored in a resumed savegame. It is added to the stopwatch, so 5 saved
    /// minutes plus 3 new minutes report 8.
    /// </summary>
    private TimeSpan m_extraDur;
    private bool m_screenshotCaptured;
    /// <summary>
    /// Guards UpdateAllTimeStats so the all-time stats are written once per session.
    /// </summary>
    private bool m_allTimeStatsUpdated;
    public PlaySession(string _referrer) : this(null, _referrer) { }

    /// <summary>
    /// Static, so the count runs across every PlaySession in the process. The first game reports 0
    /// to analytics.
    /// </summary>
    static private int s_totalGamesInSession = 0;

    public PlaySession(ISavegame _savegame, string _referrer)
    {
        m_appStats = new StorageBasedStats();
        // Must be read before GetSavegame and GetCustomConfig, which base their tutorial decisions
        // on these stats.
        m_previousAllTimeStats = m_appStats.ReadAll();

        m_tutorialMgr = Application.ServicesByType.GetService<TutorialMgr>();

        m_tutorialMgr.AddListener(this);
        // The tutorial may swap the given savegame for its own initial board state, so m_savegame
        // is not always the caller's argument.
        m_savegame = GetSavegame(_savegame);
        m_screenshotCaptured = false;
        // Starts from the result of the power-up provider's Consume. A non-null savegame overrides
        // this below.
        m_extraLifeAvailable = Application.ServicesByType.GetService<IPowerupStateProvider>().Consume(PowerUpType.ExtraLife);
        m_blockSwapProvider = new BlockSwapPurchaseMgr(3, OnSwapSuccess);

        m_powerUpStats = new PowerUpUseStats();
        m_stopwatch = new Stopwatch();

        m_referrer = _referrer;

        // Must run after m_blockSwapProvider exists, since restoring sets its used swap methods.
        CheckUpdateWithSavegame(m_savegame);
    }

    /// <summary>
    /// A null savegame leaves the defaults from the constructor. Otherwise any saved extra-life
    /// count above zero counts as one available life.
    /// </summary>
    void CheckUpdateWithSavegame(ISavegame _savegame)
    {
        if (_savegame == null)
        {
            return;
        }
        m_extraLifeAvailable = _savegame.PowerupState.ExtraLivesAvailable > 0;
        m_blockSwapProvider.SetUsedMethods(_savegame.PowerupState.SwapBlocksUsedMethods);
        m_extraDur = _savegame.Meta.Duration;
    }

    public void Start()
    {
        // The factory gets the tutorial's custom block config, or the default one, together with
        // the possibly replaced savegame.
        IConfigFactory factory = new U13MechanicConfigFactory(GetCustomConfig(), m_savegame);

        m_game = new Game(factory, m_savegame);
        m_viewModel = ViewModelFactory.CreateGameViewModel(m_game, factory);

        m_game.onSignificantEvent += OnGameSignificantEvent;
        m_game.onGameLost += this.OnGameLost;

        // Stored under the GameSceneViewModel type. Extracting removes it, so it is handed out
        // once.
        Application.ServicesByType.GetService<VolatileObjectStorage>().PlaceObject<GameSceneViewModel>(m_viewModel);

        // Pre-caches the reward ad so it is ready if the extra-life offer is shown.
        Application.ServicesByType.GetService<IAdPublisher>().CacheAdAtPlacement("ExtraLifeReward", null);

        Scenes.Instance.AddListener(this);
        PanelMgr.Instance.AddListener(this);

        m_tutorialMgr.ClearScheduledActions();
        m_tutorialMgr.Start();

        // When the Game scene is already loaded, a replay event is sent and scene-ready handling
        // runs directly. Otherwise the scene change later brings SceneReady through notify.
        if (Scenes.Instance.CurrentSceneName == "Game")
        {
            DispatchToScene(new ReplayGameEvent(false));
            HandleSceneReadyEvent();
        }
        else
        {
            Scenes.Instance.GoToScene("Game", null);
        }
    }

    public void Destroy()
    {
        TimeoutUtils.RemoveTimeout(m_adDelay);
        Scenes.Instance.RemoveListener(this);
        PanelMgr.Instance.RemoveListener(this);
        m_tutorialMgr.ClearScheduledActions();
        m_tutorialMgr.RemoveListener(this);
        m_blockSwapProvider.Destroy();

        m_game.onSignificantEvent -= OnGameSignificantEvent;
        m_game.onGameLost -= this.OnGameLost;
    }

    #region Event Handlers
    /// <summary>
    /// Only clears the screenshot flag, so the next share captures a fresh image of the new game.
    /// </summary>
    void Reset()
    {
        m_screenshotCaptured = false;
    }

    void HandleSceneReadyEvent()
    {
        U13Analytics.Instance.GameStarted(s_totalGamesInSession++, m_referrer);

        // Asking waits 1.3 seconds after the scene is ready. Otherwise the game starts at once.
        if (ShouldAskIfUserWantsExtraLife)
        {
            DelayedActions.Execute(CheckAskIsUserWantsExtraLife, TimeSpan.FromSeconds(1.3));
        }
        else
        {
            DoStartGame();
        }
    }

    void CheckAskIsUserWantsExtraLife()
    {
        if (ShouldExplainExtraLife)
        {
            ExplainExtraLife();
        } else {
            AskIsUserWantsExtraLife();
        }
    }

    /// <summary>
    /// Two tutorial panels, 500 ms apart. Confirming the second grants the extra life for free,
    /// marks the extraLife flag complete and starts the game.
    /// </summary>
    void ExplainExtraLife()
    {
        PanelFactory.CreateExtraLifePanel(PanelButtonType.Yes, LocalizerExtensions.Translated("guided_extraLifeExplanation", null), ev =>
            {
                DelayedActions.Execute(() =>
                    {
                        PanelFactory.CreateExtraLifePanel(PanelButtonType.Yes, LocalizerExtensions.Translated("guided_extraLifeGift", null), ev2 =>
                        {
                            m_extraLifeAvailable = true;
                            m_tutorialMgr.SetFlagComplete("extraLife");
                            DoStartGame();
                        }, "Tutorial");
                    }, TimeSpan.FromMilliseconds(500));
            }, "Tutorial");

    }
    
    void AskIsUserWantsExtraLife()
    {
        // An ad is the default. When a pollfish survey is cached at the placement, a survey is
        // chosen 60% of the time: NextDouble 0.42 picks a survey, 0.75 keeps the ad.
        ContentType contentType = ContentType.Ad;

        int availableSurveys = GetAdPublisher().GetAvailableAdsAtPlacement("ExtraLifeReward", "pollfish");
        bool hasCachedSurvey = availableSurveys > 0;
        if (hasCachedSurvey && Application.ServicesByType.GetService<System.Random>().NextDouble() < 0.6f) {
            contentType = ContentType.Survey;
        }
        SWLogger.Info("Cached survey exists: " + hasCachedSurvey + ". Final content type decided: " + contentType);

        if (contentType == ContentType.Survey) {
            PanelFactory.CreateExtraLifePanel(PanelButtonType.No|PanelButtonType.Survey, LocalizerExtensions.Translated("msgCompleteSurveyForExtraLife", null), ev =>
                {
                    // contentType is captured, so the response handler knows whether a survey or a
                    // video was offered.
                    HandleExtraLifeUserResponse(ev.UserDidAccept, contentType);
                }, "Auto");
        } else {
            PanelFactory.CreateExtraLifePanel(PanelButtonType.VideoCancelType, LocalizerExtensions.Translated("msgWatchVideoForExtraLife", null), ev =>
            {
                HandleExtraLifeUserResponse(ev.UserDidAccept, contentType);
            }, "Auto");
        }        
    }
        
    /// <summary>
    /// The flag is cleared as soon as the life is committed. The game itself gets the life later,
    /// in HandleExtraLifeAnimCompleteEvent after the scene animation.
    /// </summary>
    void HandleLoseReasonSequenceCompleteEvent()
    {
        m_tutorialMgr.HandleGameOver();
        if (m_extraLifeAvailable)
        {
            DispatchToScene(new ApplyExtraLifeEvent());
            m_extraLifeAvailable = false;
        }
        else
        {
            m_tutorialMgr.HideTutorial(0f);
            DispatchToScene(new ApplyGameOverEvent());
        }
    }

    void HandleLoseFullSequenceCompleteEvent()
    {
        // Incremented before results. A later session then sees at least one game played, which
        // enables the extra-life offer and savegame writes.
        m_appStats.GamesPlayed++;
        PrepareForResults();
    }

    void HandleExtraLifeAnimCompleteEvent()
    {
        m_powerUpStats.AddUse(PowerUpType.ExtraLife, 1u);
        // The power-up use is recorded first, so the results report it.
        m_game.ApplyExtraLife();
        m_tutorialMgr.HandleGameResume();
    }

    void HandleSwapBlocksButtonClicked()
    {
        if (m_game.IsGameOver())
        {
            return;
        }

        // During the core tutorial the swap is refused unless the blockSwap section is already
        // done. Only an info panel is shown.
        if (!m_tutorialMgr.AreCoreSectionsComplete() && !m_tutorialMgr.IsSectionComplete("blockSwap")) // 2nd check to prevent a weird bug that allows features before they are introduced in tutorial
        {
            PanelFactory.CreateInfoPanel(LocalizerExtensions.Translated("msgBlockSwapDuringTutorial", null), null, 
                                         "BlockSwap", "Tutorial");
            return;
        }

        // The first use outside that case explains the swap, marks the section complete, and only
        // then requests the purchase.
        if (!m_tutorialMgr.IsSectionComplete("blockSwap"))
        {
            PanelFactory.CreateInfoPanel(LocalizerExtensions.Translated("tut_blockSwap", null), ev =>
            {
                m_tutorialMgr.SetFlagComplete("blockSwap");
                m_blockSwapProvider.HandlePurchaseRequest("Tutorial");
            }, "BlockSwap", "Tutorial");
        }
        else
        {
            m_blockSwapProvider.HandlePurchaseRequest("Auto");
        }
    }

    /// <summary>
    /// Declining starts the game right away. Surveys skip the ad availability check. For videos
    /// with no ad available, it waits 5 seconds and then tries anyway. The loading indicator stays
    /// up until WatchAdForExtraLife hides it.
    /// </summary>
    void HandleExtraLifeUserResponse(bool _accepted, ContentType _contentType)
    {
        if (_accepted)
        {
            ActionFactory.GetShowLoadingIndicator().Execute();

            if (_contentType == ContentType.Survey) {
                WatchAdForExtraLife(_contentType);
                return;
            }

            int availableAds = GetAdPublisher().GetAvailableAdsAtPlacement("ExtraLifeReward", null);
            SWLogger.Info("Available ads: " + availableAds);

            if (availableAds > 0) {
                WatchAdForExtraLife(_contentType);
            } else {
                DelayedActions.Execute(() => {
                    WatchAdForExtraLife(_contentType);
                }, TimeSpan.FromSeconds(5));
            }
        }
        else
        {            
            DoStartGame();
        }
    }

    /// <summary>
    /// Success grants the extra life. A skip starts the game with no panel. Every other outcome
    /// shows a success or failure message whose dismissal starts the game, so each path ends in
    /// DoStartGame.
    /// </summary>
    void HandleExtraLifeResult(bool _success, ContentType _contentType, bool _userSkipped = false)
    {
        SWLogger.Info("HandleExtraLifeResult _success=" + _success + ", _contentType=" + _contentType + ", _userSkipped=" + _userSkipped);
        if (_success)
        {
            m_extraLifeAvailable = true;
        }

        if (_userSkipped) {
            DoStartGame();
            return;
        }

        string msg;
        if (_success)
        {
            msg = LocalizerExtensions.Translated("msgExtraLifeResultSuccess", null);
        }
        else
        {
            if (_contentType == ContentType.Ad)
                msg = LocalizerExtensions.Translated("msgExtraLifeResultFailureVideo", null);
            else
                msg = LocalizerExtensions.Translated("msgExtraLifeResultFailureSurvey", null);
        }

        PanelFactory.CreateInfoPanel(msg, ev =>
                                     {
                DoStartGame();
            }, null, null);
    }

    /// <summary>
    /// Once an image was captured in this game, its stored path is shared again without
    /// recapturing. Reset clears the flag on replay.
    /// </summary>
    void HandleShareEvent()
    {
        if (m_screenshotCaptured)
        {
            new NativeSharer(new ShareImageFactory().GetPath(), m_game.GetResults()).Share();
            return;
        }
        ActionFactory.GetShowLoadingIndicator().Execute();

        ShareImageFactory factory = new ShareImageFactory();
        // The one-time listener is attached before generation starts, so the capture event is
        // caught even if it is raised during the GenerateShareImage call.
        DispatchHelper<ShareImageCaptured>.ListenOnce(factory, ev =>
                                               {
            m_screenshotCaptured = true;
            new NativeSharer(factory.GetPath(), m_game.GetResults()).Share();
            ActionFactory.GetHideLoadingIndicator().Execute();
        });
        factory.GenerateShareImage(m_viewModel.GetScreenshotCamera(), m_viewModel.GetBoardView(), m_viewModel.Score);
    }

    void HandleTutorialSectionStarted(TutorialSectionStartedEvent _event)
    {
        U13Analytics.Instance.TutorialSectionStarted(_event.SectionID, m_game.Stats);
    }

    /// <summary>
    /// Analytics is always sent. The banner and the core-finished report follow only once every
    /// core section is done, and the report only when the finished section is itself a core
    /// section.
    /// </summary>
    void HandleTutorialSectionCompleted(TutorialSectionCompletedEvent _event)
    {
        U13Analytics.Instance.TutorialSectionFinished(_event.SectionID, m_game.Stats);

        if (!m_tutorialMgr.AreCoreSectionsComplete())
        {
            return;
        }

        ShowAdBanner();

        if (TutorialConsts.CoreTutorialSections.Contains(_event.SectionID))
        {
            U13Analytics.Instance.CoreTutorialFinished(m_game.Stats);
        }
    }
    #endregion

    #region Utils

    /// <summary>
    /// Offered only to players without a life in hand, with at least one finished game, starting
    /// fresh. A resumed save or a tutorial initial state both set m_savegame and suppress the
    /// offer.
    /// </summary>
    bool ShouldAskIfUserWantsExtraLife
    {
        get
        {
            return !m_extraLifeAvailable && m_appStats.GamesPlayed > 0 && m_savegame == null;
        }
    }

    bool ShouldExplainExtraLife
    {
        get { return m_tutorialMgr.ShouldExplainExtraLife; }
    }

    /// <summary>
    /// Counts the swap, lets the scene prepare, and after one second applies the swap to the game
    /// and saves the new state.
    /// </summary>
    void OnSwapSuccess()
    {
        m_powerUpStats.AddUse(PowerUpType.BlockSwap, 1u);
        
        DispatchToScene(new PrepareForBlockSwapEvent());
        
        DelayedActions.Execute(() =>
                               {
            m_game.ApplyBlockSwap();
            CheckUpdateSavegame();
        }, TimeSpan.FromSeconds(1));
    }

    /// <summary>
    /// The stopwatch starts here, not in Start, so time spent in the extra-life panels and ads is
    /// not counted.
    /// </summary>
    void DoStartGame()
    {
        m_stopwatch.Start();
        m_viewModel.StartGame();
        Application.ServicesByType.GetService<IAdPublisher>().CacheAdAtPlacement("InGameBanner", null);
        
        if (m_tutorialMgr.AreCoreSectionsComplete())
        {
            // Banners are delayed by AdDisplayTimeout and never scheduled during the core
            // tutorial.
            m_adDelay = TimeoutUtils.SetTimeout(AdDisplayTimeout, dt => ShowAdBanner());
        }

        UpdateExtraLifeIndicatorEvent.State s = (m_extraLifeAvailable ? UpdateExtraLifeIndicatorEvent.State.On: UpdateExtraLifeIndicatorEvent.State.Off);
        DispatchToScene(new UpdateExtraLifeIndicatorEvent(s));
    }

    /// <summary>
    /// Registers a listener on the publisher before asking it to display. Every path that ends the
    /// attempt removes the listener and calls HandleExtraLifeResult once. Results for other
    /// placements are ignored, since other listeners share the publisher.
    /// </summary>
    void WatchAdForExtraLife(ContentType _contentType) 
    {
        ActionFactory.GetHideLoadingIndicator().Execute();

        IAdPublisher publisher = GetAdPublisher();
        EventReceiver receiver = null;
        receiver = new EventReceiver( ev => {
            SWLogger.Info(" At WatchAdForExtraLife. received event: " + ev);
            
            if (ev.type == "AdShowAttemptStopped") {
                AdShowAttemptStopped _e = ev as AdShowAttemptStopped;
                if (_e.Placement == "ExtraLifeReward") {
                    publisher.RemoveListener(receiver);
                    SWLogger.Info("    >>> AdShowAttemptStopped");
                    HandleExtraLifeResult(false, _contentType, false);
                }
                
            } else if (ev.type == "AdShowResult") {
                AdShowResult _e = ev as AdShowResult;
                // the results of an ad ask are multi-destinational (several of our systems may be listening to AdShowResult, synchronously)
                if (_e.Placement == "ExtraLifeReward") {         
                    // A successful result with a different reward ID keeps the listener waiting.
                    if (_e.Success && _e.RewardID == "ExtraLifeReward") {
                        publisher.RemoveListener(receiver);
                        SWLogger.Info("    >>> AdShowResult.Success");
                        HandleExtraLifeResult(true, _contentType);
                    } else if (!_e.Success)
                    {
                        publisher.RemoveListener(receiver);
                        SWLogger.Info("    >>> AdShowResult.Failure");
                        HandleExtraLifeResult(false, _contentType);
                    }
               }
            } else if (ev.type == "AdSkip") {
                SWLogger.Info("    >>> AdSkip");
                AdSkip _e = ev as AdSkip;
                if (_e.Placement == "ExtraLifeReward")
                {
                    publisher.RemoveListener(receiver);
                    HandleExtraLifeResult(false, _contentType, true);
                }
            }
        });

        publisher.AddListener(receiver);

        string network;
        // Surveys go to the pollfish network and videos to fyber.
        if (_contentType == ContentType.Survey) {
            network = "pollfish";
        } else {
            network = "fyber";
        }

        SWLogger.Info("Show rewarded ad for ExtraLife, using network: " + network + ", contentType: " + _contentType);
        AdDisplayDetails details = publisher.DisplayRewardedVideoAtPlacement("ExtraLifeReward", "ExtraLifeReward", network);
        // When the publisher says nothing will display, no event will finish the flow. So the
        // listener is dropped and the failure is handled here.
        if (!details.WillDisplay)
        {
            Logger.Debug(" At PrepareForResults. Ad will NOT display, details= " + details, null);
            publisher.RemoveListener(receiver);
            HandleExtraLifeResult(false, _contentType);
        }
    }

    /// <summary>
    /// Order matters. The banner timer is cancelled, the old best score is read before anything can
    /// record the new one, coins and power-up use are added to the results, and then the
    /// interstitial leads to the results screen. Leaderboard, analytics, backend and all-time stats
    /// follow.
    /// </summary>
    void PrepareForResults()
    {
        TimeoutUtils.RemoveTimeout(m_adDelay);
        
        m_viewModel.PrepareForResults();
        m_prevBestScore = U13BrimenexHelper.Instance.GetBestScore();

        GameResults results = m_game.GetResults();
        int playerCoins = U13BrimenexHelper.Instance.GetPlayerCoins();
        int earnedCoins = new CoinCalculator(Brimenex.Core.Luminus.Instance.RuntimeEnvMgr).CalculateEarnedTokens(results);
        results.SetCoindAdvancement(playerCoins, earnedCoins);
        results.SetPowerUpUse(m_powerUpStats);

        // Strictly greater, so tying the best score is not a new best.
        bool isNewBest = results.Score > m_prevBestScore;
        ShowResultsFullScreenAd(results, isNewBest);

        Application.ServicesByType.GetService<IAdPublisher>().CacheAdAtPlacement("ExtraLifeReward", null);

        if (isNewBest)
        {
            Leaderboards.Instance.SendNewBestScore(results.Score);
        }

        // Reported duration includes any time carried over from a resumed savegame.
        U13Analytics.Instance.GameCompleted(results, m_stopwatch.Elapsed + m_extraDur);
        BackendHelper.Instance.SendResults(results, (success, _diffState) => {
            Application.ServicesByType.GetService<LocalNotificationsManager>().ScheduleRetentionReminders();
        });

        UpdateAllTimeStats();
    }

    /// <summary>
    /// ShowResults runs once: on a stopped attempt, on a successful result, or at once when the ad
    /// will not display. A failed AdShowResult alone keeps waiting.
    /// </summary>
    private void ShowResultsFullScreenAd(GameResults _results, bool _isNewBest) 
    {
        // This is the point where the game over full screen ad would get displayed together with the game results screen
        IAdPublisher publisher = Application.ServicesByType.GetService<IAdPublisher>();
        EventReceiver receiver = null;
        receiver = new EventReceiver( ev => {
            Logger.Debug(" At PrepareForResults. received event: " + ev, null);
            if (ev.type == "AdShowAttemptStopped") {
                publisher.RemoveListener(receiver);
                ShowResults(_results, _isNewBest);
            } else if (ev.type == "AdShowResult") { // the results of an ad that has returned a reward are multi-destinational (several of our systems may be listening to that event)
                AdShowResult _e = ev as AdShowResult;
                if (_e.Success) {
                    publisher.RemoveListener(receiver);
                    ShowResults(_results, _isNewBest);
                }
            }
        });
        
        publisher.AddListener(receiver);
        AdDisplayDetails details = publisher.DisplayAdAtPlacement("ResultsInterstitial", null);
        if (!details.WillDisplay)
        {
            Logger.Debug(" At PrepareForResults. Ad will NOT display, details= " + details, null);
            publisher.RemoveListener(receiver);
            ShowResults(_results, _isNewBest);
        }
    }

    private void ShowResults(GameResults _results, bool _isNewBest) 
    {
        // The banner is hidden before the results screen is shown.
        Application.ServicesByType.GetService<IAdPublisher>().StopDisplayingAdForPlacement("InGameBanner");
        U13RateApp.Instance.HandleUserCompletedGame(_results);
        new ShowResultsAction(_results, _isNewBest, m_viewModel.GetLoseConditions(), OnResultsFullyShown).Execute();
    }

    private void OnResultsFullyShown() 
    {
        U13RateApp.Instance.CheckRateNow();
    }

    void CheckUpdateAchievements()
    {
        // The stats are gathered when the timeout fires, not when it is scheduled, so they reflect
        // the game at that moment.
        TickHelper.SetTimeout(2, dt => Achievements.Instance.ExamineFullStats(GetFullPlayerStats()));
    }

    void ShowAdBanner()
    {
        Application.ServicesByType.GetService<IAdPublisher>().DisplayAdAtPlacement("InGameBanner", null);
    }
    #endregion

    #region Providers
    CustomBlocksConfig GetCustomConfig()
    {
        // Uses the pre-session snapshot, so this game's progress does not affect the choice.
        IReadOnlyAppStats stats = m_previousAllTimeStats;
        
        if (m_tutorialMgr.ShouldUseCustomConfig(stats))
        {
            return m_tutorialMgr.CreateConfigParams(stats);
        }
        return new CustomBlocksConfig();           
    }

    ISavegame GetSavegame(ISavegame _savegame)
    {
        // A tutorial initial board state, when the tutorial wants one, takes precedence over the
        // given savegame.
        if (m_tutorialMgr.ShouldUseInitialBoardState(m_previousAllTimeStats))
        {
            return m_tutorialMgr.CreateInitialState();
        }
        return _savegame;
    }

    IAdPublisher GetAdPublisher()
    {
        return Application.ServicesByType.GetService<IAdPublisher>();
    }
    #endregion

    #region Internal
    /// <summary>
    /// Called from the results path and from replay or quit, so the flag stops a finished game from
    /// being written twice.
    /// </summary>
    private void UpdateAllTimeStats()
    {
        // once a session: at the results, or on replay/quit when the game did not end
        if (m_allTimeStatsUpdated)
        {
            return;
        }
        m_allTimeStatsUpdated = true;

        // we update all time stats with:
        // 1. Previous info, since that will contain TotalGamesPlayed, which we don't track in Game.mStats
        // 2. Current game stats, which will overwrite part of the stuff that we just fetched
        CombinedAppStats src = new CombinedAppStats(m_appStats, new MemoizedAppStats(m_game.Stats));
        m_appStats.WriteAll(src);
    }

    private FullPlayerStats GetFullPlayerStats()
    {
        IReadOnlyGameStats currGame = m_game.Stats;
        // Merges the pre-session all-time stats with the current game, then attaches the board and
        // available blocks for checks that need the live state.
        FullPlayerStats stats = new FullPlayerStats(new CombinedAppStats(m_previousAllTimeStats, new MemoizedAppStats(currGame)), currGame);
        stats.SetGameState(m_game.Board, m_game.AvailableBlocks);
        return stats;
    }
    #endregion

    public IPowerUpState GetPowerupState()
    {
        // At most one extra life is kept, so the saved count is 0 or 1.
        return new PowerupState(m_extraLifeAvailable ? 1 : 0, m_blockSwapProvider.GetUsedMethods());
    }

    public ISavegameMeta GetSavegameMeta()
    {
        // Saves total play time, including time from an earlier save, so the next resume continues
        // the total.
        return new SavegameMeta(m_stopwatch.Elapsed + m_extraDur);
    }

    void DispatchToScene(Event _event)
    {
        Scenes.Instance.DispatchEventToCurrentScene(_event);
    }

    void CheckUpdateSavegame()
    {
        if (!ShouldUpdateSavegame)
        {
            return;
        }
        SaveStorage.Save(m_game, this, this);
    }

    /// <summary>
    /// Nothing is saved after game over, since the loss deletes the save. A first-time player still
    /// in the core tutorial with no finished games gets no save either.
    /// </summary>
    bool ShouldUpdateSavegame
    {
        get
        {
            if (m_game.IsGameOver())
            {
                return false;
            }
            return m_tutorialMgr.AreCoreSectionsComplete() || m_appStats.GamesPlayed > 0;
        }
    }

    void DeleteSavegame()
    {
        SaveStorage.Delete();
    }

    ISavegameStorage SaveStorage
    {
        get { return Application.ServicesByType.GetService<ISavegameStorage>(); }
    }

    private void OnGameSignificantEvent(SignificantEvent _event, object _info)
    {
        // Achievements are re-examined after rotations, placements, line removals and new board
        // states.
        switch (_event)
        {
            case SignificantEvent.BlockRotated:
            case SignificantEvent.BlockPlaced:
            case SignificantEvent.LineRemoved:
            case SignificantEvent.BoardHasNewState:
                CheckUpdateAchievements();
                break;
        }
        
        // The tutorial sees every significant event, with fresh full stats.
        m_tutorialMgr.HandleSignificantEvent(_event, _info, GetFullPlayerStats());

        switch (_event)
        {
            // Only changes to the board persist the savegame.
            case SignificantEvent.BoardHasNewState:
            case SignificantEvent.BoardSizeChanged:
            case SignificantEvent.ExtraLifeRemovedTiles:
                CheckUpdateSavegame();
                break;
        }
    }
    private void OnGameLost(LoseConditions _conditions)
    {
        // A lost game cannot be resumed, so its save is removed.
        DeleteSavegame();
    }

    #region IEventReceiver Members

    /// <summary>
    /// Routes events by their type string. Unknown types are ignored.
    /// </summary>
    public void notify(Event _event)
    {
        if (_event.type == "SceneReady"){
            HandleSceneReadyEvent();
        } else if (_event.type == "LoseReasonSeqCompleted") {
            HandleLoseReasonSequenceCompleteEvent();
        } else if (_event.type == "LoseFullSeqCompleted") {
            HandleLoseFullSequenceCompleteEvent();
        } else if (_event.type == "ExtraLifeAnimCompleted") {
            HandleExtraLifeAnimCompleteEvent();
        } else if (_event.type == "SwapBlocksButtonClicked") {
            HandleSwapBlocksButtonClicked();
        } else if (_event.type == "ReplayGame") {
            // Stats are written before Reset and before the event is passed on, so the ended game
            // is counted before a new one begins.
            m_tutorialMgr.ClearScheduledActions();
            UpdateAllTimeStats();
            Reset();
            DispatchEvent(_event);
        } else if (_event.type == "ResultResetAnimsStarted") {
            DispatchToScene(_event);
        } else if (_event.type == "QuitGame") {
            m_tutorialMgr.ClearScheduledActions();
            UpdateAllTimeStats();
            // Tells this session's listeners that the session is over.
            DispatchEvent(new PlaySessionCompleteEvent());
        } else if (_event.type == "ShareResult") {
            HandleShareEvent();
        } else if (_event.type == "TutorialSectionStarted") {
            HandleTutorialSectionStarted(_event as TutorialSectionStartedEvent);
        } else if (_event.type == "TutorialSectionCompleted") {
            HandleTutorialSectionCompleted(_event as TutorialSectionCompletedEvent);
        }
    }
    public override string ToString()
    {
        return string.Format("[PlaySession]");
    }
    #endregion
}
