/*
 * Runs the in-game tutorial: game and app events become requests for named sections, and each
 * request waits out a delay, joins a queue and is shown as a panel one at a time. Completion is
 * stored as one flag per section ID through the flag service. A section whose flag is set is
 * dropped when requested, when its delay ends and when it is dequeued. Showing a section runs a
 * timed sequence that creates the panel and may call hooks before and after it, such as hand
 * demos, cluster blinking or panel repositioning. Panel callbacks close the loop: closing marks
 * the section complete while running, and destruction frees the slot for the next section. It also
 * supplies the starting board and the six scripted opening blocks.
 */
using UnityEngine;
using FyberPlugin;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using ValleRia.Games.Flags;
using ValleRia.Application;
using ValleRia.Tick;
using System;
using ValleRia.Serialization;
using ValleRia.Games;
using ValleRia.Core;
using ValleRia.Events;
using ValleRia.Actions;

public class TutorialMgr : EventDispatcher, IEventReceiver
{
    /// <summary>
    /// Section IDs waiting for the single panel slot. An ID is added only after its request's delay
    /// has passed and its flag is still unset.
    /// </summary>
    private Queue<string> m_queuedSections = new Queue<string>();
    /// <summary>
    /// Every delayed or sequenced action this class starts, kept so ClearScheduledActions can abort
    /// them all at once.
    /// </summary>
    private List<IAction> m_scheduledSections = new List<IAction>();

    private TutorialPanel m_panel;
    /// <summary>
    /// Non-null while a section is showing or about to show. It is set in ShowTutorial before the
    /// panel is created and cleared when the panel is destroyed.
    /// </summary>
    private string m_currentSection = null;
    /// <summary>
    /// While false, queued sections wait, and closing a panel does not mark its section complete.
    /// </summary>
    private bool m_running = false;

    /// <summary>
    /// The block rotation hand demo. The sequence's own later steps set this back to null.
    /// </summary>
    private IAction m_blockRotationSeq;
    /// <summary>
    /// Stats from the latest significant event, read by OnSectionHasPlayed to see whether the
    /// player has already placed or rotated a block.
    /// </summary>
    private FullPlayerStats m_lastStats;

    /// <summary>
    /// BlocksPlaced at the moment the cluster hint was last requested; the hint hides on the
    /// placement after that.
    /// </summary>
    private int m_blocksPlacedAtClusterTutorial;

    /// <summary>
    /// Repeating timer that replays the drag demo until the first block is placed or actions are
    /// cleared.
    /// </summary>
    private TickReceiver m_firstPlacementTimeout;

    /// <summary>
    /// Number of scripted opening blocks, and also the placement count from which the purpose
    /// reminder may appear.
    /// </summary>
    private const int TOTAL_CUSTOM_BLOCKS = 6;

    public TutorialMgr()
    {
        // Registering with the panel manager routes PanelOpened and PanelClosed events through
        // notify.
        PanelMgr.Instance.AddListener(this);

        Start();
    }

    public bool ShouldUseInitialBoardState(IReadOnlyAppStats _stats)
    {
        // Depends only on the core section flags; _stats is not used.
        return !this.AreCoreSectionsComplete();
    }

    public bool ShouldUseCustomConfig(IReadOnlyAppStats _stats)
    {
        // True while fewer than six blocks have been placed, which is while scripted blocks
        // remain.
        return _stats.BlocksPlaced < TOTAL_CUSTOM_BLOCKS;
    }

    public bool ShouldExplainExtraLife
    {
        get
        {
            return !FlagMgr.GetFlag("extraLife");
        }
    }

    public ISavegame CreateInitialState()
    {
        Savegame savegame = new Savegame();
        savegame.Board = GetInitialBoard();
        return savegame;
    }

    public CustomBlocksConfig CreateConfigParams(IReadOnlyAppStats _stats)
    {
        return GetConfigParams(_stats);
    }

    public void HideTutorial(float _delaySec = 0)
    {
        // There is nothing to hide when no section is current.
        if (!this.IsShowingTutorial())
        {
            return;
        }

        // Closing waits for _delaySec, and the panel is checked again at that time because it may
        // already be gone.
        SequentialCompositeAction seq = DelayedActions.Execute(() =>
        {
            if (m_panel != null)
            {
                m_panel.Close();
            }
        },
                               _delaySec);

        // Recorded so that ClearScheduledActions can cancel a pending close.
        m_scheduledSections.Add(seq);
    }

    public void HandleSignificantEvent(SignificantEvent _event,
                                       object _info,
                                       FullPlayerStats _stats)
    {
        // Stored before dispatch so that section hooks run later see the latest stats. Events not
        // listed below are ignored.
        m_lastStats = _stats;

        switch (_event)
        {
            case SignificantEvent.GameStarted:
                this.HandleGameStarted(_stats);
                break;

            case SignificantEvent.BlockRotated:
                this.HandleBlockRotated(_stats);
                break;

            case SignificantEvent.BlockPlaced:
                this.HandleBlockPlaced(_stats);
                break;

            case SignificantEvent.BoardHasNewState:
                this.HandleBoardHasNewState(_stats);
                break;

            case SignificantEvent.LineRemoved:
                this.HandleLineRemoved(_stats);
                break;

            case SignificantEvent.BoardSizeChanged:
                this.HandleBoardExpanded(_stats);
                break;
        }
    }

    public void HandleAppEvent(SignificantAppEvent _event,
                               object _info = null,
                               IReadOnlyAppStats _stats = null)
    {
        switch (_event)
        {
            case SignificantAppEvent.MainMenuReached:
                this.HandleMainMenuReached(_stats, _info);
                break;
        }
    }

    public void HandleGameOver()
    {
        // Stopping first keeps HandleTutorialPanelClosed from marking the section complete and
        // CheckShowNextSection from dequeuing, until HandleGameResume.
        this.Stop();

        if (this.IsShowingTutorial() && m_panel != null)
        {
            m_panel.Destroy();
        }
    }

    public void HandleGameResume()
    {
        this.Start();

        // Shows whatever was queued while stopped.
        this.CheckShowNextSection();
    }

    public void Stop()
    {
        m_running = false;
    }

    public void Start()
    {
        m_running = true;
    }

    public void ClearScheduledActions()
    {
        // Stop first placement timeout.
        TickHelper.RemoveReceiver(m_firstPlacementTimeout);
        m_firstPlacementTimeout = null;

        m_queuedSections.Clear();

        // Abort rotation sequence
        if (m_blockRotationSeq != null)
        {
            m_blockRotationSeq.Abort();
            m_blockRotationSeq = null;
        }

        // Abort scheduled tutorials
        foreach (IAction action in m_scheduledSections)
        {
            action.Abort();
        }
        m_scheduledSections.Clear();

        // With a panel up, its destroyed callback clears the current section. Without one, the
        // section was still waiting for its aborted sequence to create the panel, so the slot is
        // freed here.
        if (m_panel == null)
        {
            m_currentSection = null;
        }

        // Hide hand
        TutorialFactory.DestroyTutorialHand("default");
    }

    public void Reset()
    {
        // Clears every section's completion flag; the queue and any showing panel are left as they
        // are.
        foreach (string section in TutorialConsts.AllTutorialSections)
        {
            FlagMgr.SetFlagValue(section, false);
        }
    }

    public void SetFlagComplete(string _flag)
    {
        // The completed event fires only the first time a flag is set.
        if (this.IsSectionComplete(_flag)) return;

        FlagMgr.SetFlagTrue(_flag);

        this.DispatchEvent(new TutorialSectionCompletedEvent(_flag));
    }

    public bool IsSectionComplete(string _sectionID)
    {
        return FlagMgr.GetFlag(_sectionID);
    }

    public bool AreCoreSectionsComplete()
    {
        foreach (string section in TutorialConsts.CoreTutorialSections)
        {
            if (!FlagMgr.GetFlag(section))
            {
                return false;
            }
        }
        return true;
    }

    public bool IsShowingTutorial()
    {
        return m_currentSection != null;
    }

    #region Event Handlers

    // SignificantEvents

    private void HandleGameStarted(FullPlayerStats _stats)
    {
        // The purpose section comes first. The rotation hint is only considered once the purpose
        // flag is set.
        if (!FlagMgr.GetFlag("purpose"))
        {
            float delay = 1;
            this.CheckShowTutorialDelayed("purpose", delay);
        }
        else if (this.ShouldShowRotationSection(_stats))
        {
            this.CheckShowTutorialDelayed("blockRotation", 0.6f);
        }
    }

    private void HandleBlockPlaced(FullPlayerStats _stats)
    {
        // The branches are exclusive and checked in order. The first placement counts only when
        // purpose is showing or complete; it stops the drag demo timer and leads to the
        // second-block hint.
        if (_stats.BlocksPlaced == 1 &&
            (this.IsShowingTutorial("purpose") || this.IsSectionComplete("purpose")))
        {
            // Stop first placement timeout.
            TickHelper.RemoveReceiver(m_firstPlacementTimeout);
            m_firstPlacementTimeout = null;

            // Hide existing tutorial.
            this.HideTutorial(0.2f);

            this.CheckShowTutorialDelayed("dragSecondBlock", 0.6f);
        }
        else if (_stats.BlocksPlaced == 2)
        {
            this.HideTutorial(0.2f);
            // Only show blockRotation section on 2nd block placed if not yet showed
            if (this.ShouldShowRotationSection(_stats))
            {
                this.CheckShowTutorialDelayed("blockRotation", 0.6f);
            }
        }
        else if (this.ShouldShowRotationSection(_stats))
        {
            this.CheckShowTutorialDelayed("blockRotation", 0.6f);
        }
        else if (this.IsShowingTutorial("maxCluster") &&
                 _stats.BlocksPlaced == m_blocksPlacedAtClusterTutorial + 1)
        {
            // Example: if the cluster hint was requested at 7 placements, it hides on the 8th,
            // unless an earlier branch matched first.
            this.HideTutorial(0.6f);
        }
        else if (this.IsShowingTutorial("purposeReminder"))
        {
            this.HideTutorial(0.6f);
        }
    }

    private void HandleBoardHasNewState(FullPlayerStats _stats)
    {
        // Ordering by size and taking the last element picks the largest cluster in this state.
        ClusterSize cluster = _stats.LargestClustersAtOnce.OrderBy(item => item.Size).LastOrDefault();

        if (cluster.Size >= 6)
        {
            // Updated on every qualifying state, even when the maxCluster flag is already set and
            // no request follows.
            m_blocksPlacedAtClusterTutorial = _stats.BlocksPlaced;
            this.CheckShowTutorialDelayed("maxCluster", 0);
        }

        // Applies only while no game has been played, once the scripted blocks are used up and
        // still no line has been cleared.
        if (_stats.GamesPlayed == 0 &&
            _stats.LinesRemoved == 0 &&
            _stats.BlocksPlaced >= TOTAL_CUSTOM_BLOCKS)
        {
            this.CheckShowTutorialDelayed("purposeReminder", 1);
        }

        // Any current block that fits nowhere on the board triggers the swap hint after 3 seconds.
        if (this.ShouldExplainBlockSwap(_stats))
        {
            this.CheckShowTutorialDelayed("blockSwap", 3);
        }
    }

    private void HandleBlockRotated(FullPlayerStats _stats)
    {
        // Any rotation completes the section, whether or not its panel is showing.
        this.SetFlagComplete("blockRotation");

        // Stops the hand demo as soon as the player rotates.
        if (m_blockRotationSeq != null)
        {
            m_blockRotationSeq.Abort();
            TutorialFactory.HideAndDestroyTutorialHand(TimeSpan.FromSeconds(0.2), "default");
        }

        if (this.IsShowingTutorial("blockRotation") &&
            _stats.BlockRotations >= 1)
        {
            this.HideTutorial(0.6f);
        }
    }

    private void HandleLineRemoved(FullPlayerStats _stats)
    {
        if (this.IsShowingTutorial("purposeReminder"))
        {
            this.HideTutorial(1);
        }
    }

    private void HandleBoardExpanded(FullPlayerStats _stats)
    {
    }

    // SignificantAppEvents

    private void HandleMainMenuReached(IReadOnlyAppStats _stats, object _info)
    {
        if (_stats.GamesPlayed >= 30 ||
            SW.AppHelper.SessionID >= 3)
        {
            this.CheckShowTutorialDelayed("themeShop", 0.5f);
        }
    }

    private void HandlePanelOpened(PanelOpened _event)
    {
        if (this.IsShowingTutorial("themeShop"))
        {
            // Opening the shop hides its hint at once.
            if (_event.PanelID == "ThemeShopPanel")
            {
                this.HideTutorial();
            }
        }
    }

    private void HandlePanelClosed(PanelClosed _event)
    {
        // Nothing
    }

    #endregion

    #region Tutorial

    private bool ShouldShowRotationSection(FullPlayerStats _stats)
    {
        return _stats.BlockRotations == 0 &&
               _stats.BlocksPlaced >= 2 &&
               !this.IsSectionComplete("blockRotation");
    }

    private bool ShouldExplainBlockSwap(FullPlayerStats _stats)
    {
        // An empty block list gives false.
        foreach (Block block in _stats.CurrentBlocks)
        {
            if (!_stats.CurrentBoard.BlockFitsAnywhere(block, true))
            {
                return true;
            }
        }

        return false;
    }

    private void ShowTutorial(string _sectionID)
    {
        // The started event and m_currentSection are set before the panel exists, so the slot
        // stays taken during the sequence delay.
        this.DispatchEvent(new TutorialSectionStartedEvent(_sectionID));

        m_currentSection = _sectionID;

        // Both action modes run OnSectionWillPlay first. The post mode creates the panel at once
        // and calls OnSectionHasPlayed after the delay. The pre mode waits before creating the
        // panel, then calls OnSectionHasPlayed straight away. Other IDs get only a panel.
        if (_sectionID == "purpose")
        {
            this.ShowSectionWithPostAction(_sectionID, 6);
        }
        else if (_sectionID == "blockRotation")
        {
            this.ShowSectionWithPostAction(_sectionID, 6);
        }
        else if (_sectionID == "maxCluster")
        {
            this.ShowSectionWithPreAction(_sectionID, 1);
        }
        else if (_sectionID == "blockSwap")
        {
            this.ShowSectionWithPreAction(_sectionID, 1);
        }
        else if (_sectionID == "themeShop")
        {
            this.ShowSectionWithPreAction(_sectionID, 0.5);
        }
        else
        {
            this.ShowSectionWithNoAction(_sectionID, 0);
        }
    }

    private void OnSectionWillPlay(string _sectionID)
    {
        if (_sectionID == "maxCluster")
        {
            Scenes.Instance.DispatchEventToCurrentScene(new BlinkLargestClusterEvent());
        }
        else if (_sectionID == "blockSwap")
        {
            // Marked complete as soon as it starts, so the hint is not requested again, even if
            // its panel is closed while stopped.
            this.SetFlagComplete("blockSwap");
        }
    }

    private void OnSectionHasPlayed(string _sectionID)
    {
        if (_sectionID == "purpose")
        {
            // The drag demo plays only if nothing has been placed yet. It then repeats every 6
            // seconds until HandleBlockPlaced or ClearScheduledActions removes the timer.
            if (m_lastStats.BlocksPlaced == 0)
            {
                this.ShowBlockDraggingDemo();

                // Setup repeating interval
                m_firstPlacementTimeout = TickHelper.SetInterval(TimeSpan.FromSeconds(6), (float dt) =>
                {
                    this.ShowBlockDraggingDemo();
                });
            }
        }
        else if (_sectionID == "blockRotation")
        {
            if (m_lastStats.BlockRotations == 0)
            {
                // Four rotation demos, after a 0.5 second delay and spaced by the 0.55 second
                // values. The field is then cleared and the hand hidden.
                m_blockRotationSeq = new SeqBuilder()
                    .AddDelay(0.5f)
                    .Add(() => {
                        Scenes.Instance.DispatchEventToCurrentScene(
                            new ShowBlockRotationEvent(0, this.OnBlockWillRotate));
                    }, 0.55f)
                    .Add(() => {
                        Scenes.Instance.DispatchEventToCurrentScene(
                            new ShowBlockRotationEvent(0, this.OnBlockWillRotate));
                    }, 0.55f)
                    .Add(() => {
                        Scenes.Instance.DispatchEventToCurrentScene(
                            new ShowBlockRotationEvent(0, this.OnBlockWillRotate));
                    }, 0.55f)
                    .Add(() => {
                        Scenes.Instance.DispatchEventToCurrentScene(
                            new ShowBlockRotationEvent(0, this.OnBlockWillRotate));
                    }, 0.55f)
                    .Add(() => {
                        m_blockRotationSeq = null;
                    })
                    .Add(() => {
                        TutorialFactory.HideAndDestroyTutorialHand(TimeSpan.FromSeconds(0.5), "default");
                    })
                    .Create();

                m_blockRotationSeq.Execute();
            }
        }
        else if (_sectionID == "blockSwap")
        {
            // m_panel was set by the previous step of the same sequence.
            m_panel.CloseOnClick = true;
            m_panel.SetDuration(TimeSpan.FromSeconds(10));
            m_panel.SetOutPos(new Vector2(-50, -700));
            m_panel.SetInPos(new Vector2(-50, -280));
        }
        else if (_sectionID == "themeShop")
        {
            m_panel.CloseOnClick = true;
            m_panel.SetDuration(TimeSpan.FromSeconds(10));
            m_panel.SetInPos(new Vector2(0, -230));

            // Blink theme shop button
            SequentialCompositeAction blinkThemeShopButtonAction = DelayedActions.Execute(() =>
            {
                Scenes.Instance.DispatchEventToCurrentScene(new BlinkThemeShopButtonEvent(2));
            }, TimeSpan.FromSeconds(3));
            // Added to the scheduled list so that clearing cancels the blink if it has not fired
            // yet.
            m_scheduledSections.Add(blinkThemeShopButtonAction);
        }
    }

    private void ShowBlockDraggingDemo()
    {
        Scenes.Instance.DispatchEventToCurrentScene(
                new DragDemoBlockEvent(0, new Point(4, 4), this.OnDemoBlockCreated));
    }

    private TutorialHand CreateHandOnBlock(BlockView _block,
                                           TimeSpan _fadeInDur,
                                           Vector2 _offset)
    {
        TutorialHand hand = TutorialFactory.CreateTutorialHand(SceneViewUtils.CurrentSceneGameObj.transform);
        // Transforming the block's own position in and back out starts from its local origin. The
        // offset is therefore applied in block space, with x to the right and y downward.
        Vector3 localPos = _block.transform.InverseTransformPoint(_block.transform.position);
        localPos.x += _offset.x;
        localPos.y -= _offset.y;
        Vector3 globalPos = _block.transform.TransformPoint(localPos);
        hand.SetGlobalPos(globalPos);
        // A zero fade-in shows the hand immediately.
        if (_fadeInDur != TimeSpan.Zero)
        {
            hand.FadeIn((float)_fadeInDur.TotalSeconds);
        }
        hand.HideTouch();

        return hand;
    }

    private void OnBlockWillRotate(BlockView _block)
    {
        TutorialHand hand = this.CreateHandOnBlock(_block, TimeSpan.Zero, new Vector2(15, 15));
        hand.ShowTouch();
    }

    private void OnDemoBlockCreated(BlockView _block, Transform _targetTile)
    {
        TimeSpan fadeInDur = TimeSpan.FromSeconds(0.5);
        TimeSpan dragDur = TimeSpan.FromSeconds(2.2);
        TimeSpan dragDelay = TimeSpan.FromSeconds(0.5);
        Vector2 touchOffset = new Vector2(15, 15);

        // Create tutorial hand
        TutorialHand hand = this.CreateHandOnBlock(_block, fadeInDur, touchOffset);

        // Calculate targetPos
        Vector3 targetPos = _targetTile.position;
        targetPos = GameScene.GetNormalizedGlobalBlockPos(targetPos, _block);

        // Calculate handStartPos
        Vector3 localHandTargetPos = _targetTile.InverseTransformPoint(targetPos);
        // Half a tile left and up from the normalised target is where the block is moved to.
        localHandTargetPos.x -= ViewUtils.TileWidthFull * 0.5f;
        localHandTargetPos.y += ViewUtils.TileHeightFull * 0.5f;
        Vector3 handStartPos = _targetTile.TransformPoint(localHandTargetPos);

        // Calculate handEndPos
        localHandTargetPos.x += touchOffset.x;
        localHandTargetPos.y -= touchOffset.y;
        // Adding the same touch offset used when the hand was created keeps the hand on the same
        // spot of the block. Both moves share the same duration and delay.
        Vector3 handEndPos = _targetTile.TransformPoint(localHandTargetPos);
        
        // Fade in and move hand
        hand.DragToGlobal(handEndPos, dragDur, dragDelay, () =>
        {
            hand.FadeOut((float)fadeInDur.TotalSeconds, hand.Destroy);
        });

        _block.SetDepth(12);

        // Fade in block
        TweenAlpha tween = SceneViewUtils.FadeIn(_block.transform, fadeInDur);
        // Starts at zero alpha so the block fades in from invisible.
        tween.value = 0;

        // Move block
        SceneViewUtils.MoveToGlobal(_block.transform,
                                    _block.transform.position,
                                    handStartPos,
                                    dragDur,
                                    dragDelay, UITweener.Method.EaseInOut, () =>
        {
            // Once the block reaches the target it fades out and is destroyed; the hand leaves in
            // its own callback.
            SceneViewUtils.FadeOut(_block.transform, fadeInDur, TimeSpan.Zero, UITweener.Method.EaseOut, () =>
            {
                _block.Destroy();
            });
        });
    }

    private void CheckShowTutorialDelayed(string _sectionID, float _delaySec)
    {
        // The flag is checked now and again when the delay ends, since the section may complete in
        // the meantime.
        if (FlagMgr.GetFlag(_sectionID)) return;

        SequentialCompositeAction seq = DelayedActions.Execute(() =>
        {
            this.CheckShowTutorial(_sectionID);
        },
                               TimeSpan.FromSeconds(_delaySec));

        m_scheduledSections.Add(seq);
    }

    private void CheckShowTutorial(string _sectionID)
    {
        if (!FlagMgr.GetFlag(_sectionID))
        {
            this.AddTutorialToQueue(_sectionID);
        }
    }

    private void AddTutorialToQueue(string _sectionID)
    {
        m_queuedSections.Enqueue(_sectionID);
        this.CheckShowNextSection();
    }

    private void CheckShowNextSection()
    {
        // Only one section shows at a time, and nothing is dequeued while stopped.
        if (this.IsShowingTutorial() || m_queuedSections.Count == 0 || !m_running) return;

        string nextSectionID = m_queuedSections.Dequeue();

        // The recursion skips sections completed while queued, until one is shown or the queue is
        // empty.
        if (FlagMgr.GetFlag(nextSectionID))
        {
            // flag is already set and should not be showed
            this.CheckShowNextSection();
        }
        else
        {
            this.ShowTutorial(nextSectionID);
        }
    }

    private bool IsShowingTutorial(string _sectionID)
    {
        return this.IsShowingTutorial() && m_currentSection == _sectionID;
    }

    private void ShowSectionWithNoAction(string _sectionID, double _delaySec)
    {
        IAction seq = new SeqBuilder()
                .AddDelay(TimeSpan.FromSeconds(_delaySec))
                .Add(() => {
                    m_panel = this.CreatePanel(_sectionID);
                })
                .Create();
        seq.Execute();
        m_scheduledSections.Add(seq);
    }

    private void ShowSectionWithPreAction(string _sectionID, double _delaySec)
    {
        IAction seq = new SeqBuilder()
                .Add(() => {
                    this.OnSectionWillPlay(_sectionID);
                })
                .AddDelay(TimeSpan.FromSeconds(_delaySec))
                .Add(() => {
                    m_panel = this.CreatePanel(_sectionID);
                })
                .Add(() => {
                    this.OnSectionHasPlayed(_sectionID);
                })
                .Create();
        seq.Execute();
        m_scheduledSections.Add(seq);
    }

    private void ShowSectionWithPostAction(string _sectionID, double _delaySec)
    {
        IAction seq = new SeqBuilder()
                .Add(() => {
                    this.OnSectionWillPlay(_sectionID);
                })
                .Add(() => {
                    m_panel = this.CreatePanel(_sectionID);
                })
                .AddDelay(TimeSpan.FromSeconds(_delaySec))
                .Add(() => {
                    this.OnSectionHasPlayed(_sectionID);
                })
                .Create();
        seq.Execute();
        m_scheduledSections.Add(seq);
    }

    private void HandleTutorialPanelClosed(string _sectionID)
    {
        // While stopped, a closed panel leaves its section incomplete, so it can be shown again.
        if (m_running)
        {
            this.SetFlagComplete(_sectionID);
        }
    }

    private void HandleTutorialPanelDestroyed(string _sectionID)
    {
        m_panel = null;
        m_currentSection = null;
        // Frees the slot and moves on to the next queued section.
        this.CheckShowNextSection();
    }

    #endregion

    #region Data Accessors

    private IFlagMgr FlagMgr
    {
        get
        {
            // Looked up from the service registry on each access.
            return ServicesByType.GetService<IFlagMgr>();
        }
    }

    #endregion

    #region Misc Helpers

    private TutorialPanel CreatePanel(string _sectionID)
    {
        // The closed and destroyed callbacks passed here lead to HandleTutorialPanelClosed and
        // HandleTutorialPanelDestroyed.
        return TutorialFactory.CreateTutorialPanel(_sectionID, this.HandleTutorialPanelClosed, this.HandleTutorialPanelDestroyed);
    }

    #region C# Event Handlers

    public void notify(ValleRia.Events.Event _event)
    {
        // Dispatches by the event's type string; other types are ignored.
        if (_event.type == "PanelOpened")
        {
            this.HandlePanelOpened(_event as PanelOpened);
        }
        else if (_event.type == "PanelClosed")
        {
            this.HandlePanelClosed(_event as PanelClosed);
        }
    }

    #endregion

    #region Standard Board for tutorial:

    private Board GetInitialBoard()
    {
        Board board = BoardUtils.FromTable(new string[]
        {
            "##########",
            "##########", 
            "##      ##", 
            "##      ##", 
            "##442 12##", 
            "##41  11##", 
            "##      ##", 
            "##      ##", 
            "##########", 
            "##########", 
        });
        return board;
    }

    private CustomBlocksConfig GetConfigParams(IReadOnlyAppStats _stats)
    {
        int blocksPlaced = _stats.BlocksPlaced;

        CustomBlocksConfig config = new CustomBlocksConfig();
        // Both counts and the block list skip what has already been placed, so a resumed opening
        // continues from the next scripted block. Example: with 2 placed, both counts are 4 and
        // the factory gets blocks[2] to blocks[5], one per Add.
        config.TotalCustomColors = TOTAL_CUSTOM_BLOCKS - blocksPlaced;
        config.TotalCustomBlocks = TOTAL_CUSTOM_BLOCKS - blocksPlaced;
        config.ColorFactory = new AsIsColorFactory();
        List<Block> blocks = new List<Block>();
        blocks.Add(RawBlockFactory.FromTable(new string[]
        {
            " 3",
            "34"
        }));
        blocks.Add(RawBlockFactory.FromTable(new string[]
        {
            " 3",
            "34"
        }));
        blocks.Add(RawBlockFactory.FromTable(new string[]
        {
            "3 2"
        }));
        blocks.Add(RawBlockFactory.FromTable(new string[]
        {
            "31"
        }));
        blocks.Add(RawBlockFactory.FromTable(new string[]
        {
            "32",
            "33"
        }));
        blocks.Add(RawBlockFactory.FromTable(new string[]
        {
            "2",
            " 33"
        }));

        FixedBlockFactory blockFactory = new FixedBlockFactory();
        for (int i = blocksPlaced; i < blocks.Count; i++)
        {
            blockFactory.Add(new Block[]
            {
                blocks[i]
            });
        }
        config.BlockFactory = blockFactory;

        return config;
    }

    #endregion

    #endregion
}
