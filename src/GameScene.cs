/*
 * Drives the in-game screen. It takes a GameSceneViewModel from volatile storage, builds the board
 * and the docked blocks, and turns the view model's callbacks (new blocks, placement result,
 * score, loss, results, significant events) into sounds, animations and view updates. A player
 * drag flows from BlockView callbacks, through a ghost preview refreshed every frame, to
 * PlaceBlock on the view model, whose success or failure callback ends the drag. Scene events
 * arriving in OnNotifyCustom trigger restarts, extra life, game over, swaps and tutorial demos.
 * m_blockViews keeps one slot per offered block, in AvailableBlocks order.
 */
using System;
using System.Collections.Generic;
using ValleRia.Actions;
using ValleRia.Ads;
using ValleRia.Application;
using ValleRia.Events;
using ValleRia.Games;
using UnityEngine;

public class GameScene : AbstractScene
{
    /// <summary>
    /// Button names matched in OnButtonUp; cheat buttons use names built by GetCheatBtnName
    /// instead.
    /// </summary>
    private const string kPauseBtn = "btn_pause";
    private const string kSwapBlocksBtn = "btn_swapBlocks";

    public TMProNumberRoller m_scoreLabel;
    public BoardProgressBar m_boardProgress;
    public UIButton m_pauseButton;
    public UITexture m_bgTexture;
    public LoseMsgPanel m_loseMsgPanel;
    public ExtraLifeInGameIndicator m_extraLifeIndicator;

    private GameSceneViewModel m_viewModel;
    private BoardView m_boardView;
    private GameObject m_boardPrefab;
    private GameObject m_blockPrefab;
    /// <summary>
    /// One slot per block of the current batch, in AvailableBlocks order. A placed block's slot is
    /// set to null rather than removed, so every loop over it skips nulls and later blocks keep
    /// their index.
    /// </summary>
    private IList<BlockView> m_blockViews;
    /// <summary>
    /// Non-null only between OnBlockStartedDragging and StopDragging.
    /// </summary>
    private BlockView m_draggingBlock;
    /// <summary>
    /// Translucent copy of the dragged block; while it exists, Update tracks the drag each frame.
    /// </summary>
    private BlockView m_ghostBlockPreview;
    private INumberRoller m_scoreRoller;
    /// <summary>
    /// Captured in OnAwakeCustom before any tween moves the label, so the results slide-up and its
    /// revert both work from the resting position.
    /// </summary>
    private Vector3 m_scoreLabelOriginalPos;
    /// <summary>
    /// True only until the first InitAndStart finishes; it decides whether the score is set at once
    /// or rolled on a restart.
    /// </summary>
    private bool m_firstGame = true;
    /// <summary>
    /// When false, a dropped block is sent to the view model with target (-1, -1).
    /// </summary>
    private bool m_allowedToPlaceBlocks = true;
    /// <summary>
    /// Tutorial copy of a docked block, removed as soon as the player starts a real drag.
    /// </summary>
    private BlockView m_demoBlock;

    public override string Name
    {
        get { return "Game"; }
    }

    protected override void OnAwakeCustom()
    {
        m_scoreLabelOriginalPos = m_scoreLabel.transform.localPosition;
        InitAndStart();
    }

    private void Update()
    {
        // The ghost exists only during a drag, so this per-frame work runs only then.
        if (m_ghostBlockPreview != null)
        {
            ShowGhostBlock();
        }
    }

    private void InitAndStart()
    {
        // The view model is extracted from volatile storage with a null key. SetViews runs before
        // Initialize, and handlers are attached only after Initialize.
        m_viewModel = ServicesByType.GetService<VolatileObjectStorage>().ExtractObject<GameSceneViewModel>(null);
        m_viewModel.SetViews(transform);
        UpdateThemedElements();
        m_viewModel.Initialize();
        AddDelegates();
        SetupUIRelated();
        // Cleared after SetupUIRelated, so the first game sets the score immediately while later
        // restarts roll it.
        m_firstGame = false;
        CreateBoard();
        CheckUpdateBoardProgress();
    }

    private void RestartGame()
    {
        // Handlers removed in OnResultsWillShow are attached again by InitAndStart to the view
        // model it extracts.
        m_boardView.Destroy();
        ClearAllBlocks();
        InitAndStart();
    }

    private void UpdateExtaLifeIndicator(UpdateExtraLifeIndicatorEvent _event)
    {
        switch (_event.TargetState)
        {
            case UpdateExtraLifeIndicatorEvent.State.Off:
                m_extraLifeIndicator.SetOff();
                break;
            case UpdateExtraLifeIndicatorEvent.State.On:
                m_extraLifeIndicator.SetOn();
                break;
            case UpdateExtraLifeIndicatorEvent.State.Active:
                m_extraLifeIndicator.Activate();
                break;
        }
    }

    private void ApplyExtraLife()
    {
        // The indicator is activated at once. When the saved-by-extra-life animation finishes, the
        // remaining blocks are cleared, ExtraLifeAnimCompletedEvent is dispatched and the
        // indicator is switched off.
        m_loseMsgPanel.ShowSavedByExtraLife(delegate
        {
            ClearAllBlocks();
            DispatchEvent(new ExtraLifeAnimCompletedEvent());
            m_extraLifeIndicator.SetOff();
        });
        m_extraLifeIndicator.Activate();
    }

    private void ApplyGameOver()
    {
        // Stops the "InGameBanner" ad placement before the game-over panel;
        // LoseFullSeqCompletedEvent is dispatched only once the panel's sequence calls back.
        ServicesByType.GetService<IAdPublisher>().StopDisplayingAdForPlacement("InGameBanner");
        m_loseMsgPanel.ShowGameOver(delegate
        {
            DispatchEvent(new LoseFullSeqCompletedEvent());
        });
    }

    private void AddDelegates()
    {
        // Each subscription here has a matching removal in RemoveDelegates; keep the two lists in
        // step.
        m_viewModel.onNewBlocksCreated += OnNewBlocksCreated;
        m_viewModel.onBlockPlacedOnBoardSuccess += OnBlockPlacedOnBoardSuccess;
        m_viewModel.onBlockPlacedOnBoardFailure += OnBlockPlacedOnBoardFailure;
        m_viewModel.onScoreChanged += OnScoreChanged;
        m_viewModel.onGameLost += OnGameLost;
        m_viewModel.onResultsWillShow += OnResultsWillShow;
        m_viewModel.onSignificantEvent += OnSignificantGameEvent;
    }

    private void RemoveDelegates()
    {
        m_viewModel.onNewBlocksCreated -= OnNewBlocksCreated;
        m_viewModel.onBlockPlacedOnBoardSuccess -= OnBlockPlacedOnBoardSuccess;
        m_viewModel.onBlockPlacedOnBoardFailure -= OnBlockPlacedOnBoardFailure;
        m_viewModel.onScoreChanged -= OnScoreChanged;
        m_viewModel.onGameLost -= OnGameLost;
        m_viewModel.onResultsWillShow -= OnResultsWillShow;
        m_viewModel.onSignificantEvent -= OnSignificantGameEvent;
    }

    private void SetupUIRelated()
    {
        // A fresh list on every start; before a restart, the old views were already destroyed by
        // ClearAllBlocks.
        m_blockViews = new List<BlockView>();
        // Boards that do not evolve hide the progress bar, and CheckUpdateBoardProgress skips them
        // too.
        if (!m_viewModel.DoesBoardEvolve) m_boardProgress.gameObject.SetActive(false);

        m_scoreLabel.Textfield.color = ThemeSelector.Instance.ActiveTheme.InGameColor;
        m_scoreRoller = m_viewModel.GetNumberRoller(m_scoreLabel);
        CheckUpdateCheatMenu();

        if (m_firstGame)
        {
            m_scoreRoller.SetValueImmediately(m_viewModel.Score);
        }
        else
        {
            // After a restart, a separate AccelNumberRoller animates the label to the current
            // score instead of the view model's roller.
            new AccelNumberRoller(m_scoreLabel, 6f, 1.38f).RollTo(m_viewModel.Score);
        }
    }

    private void UpdateThemedElements()
    {
        SceneViewUtils.UpdateBGTextureTheme(m_bgTexture, true);
        SceneViewUtils.UpdateVariousThemedSprites(transform);
    }

    private void CheckUpdateCheatMenu()
    {
        // The "Cheat" child is shown only when Developer.CheatsAreEnabled. RevertChangesForResults
        // calls this again to restore it after the results screen hides it.
        var cheatMenu = transform.Find("Cheat");
        cheatMenu.gameObject.SetActive(Developer.CheatsAreEnabled);
    }

    private void CreateBoard()
    {
        SoundMgr.Play("BoardGenerated");
        m_boardView = m_viewModel.GetBoardView();
        // Tile presses go to OnBoardTilePressed; the tiles are drawn before the updater is told
        // the board exists.
        m_boardView.onTilePressed += OnBoardTilePressed;
        UpdateBoard();
        m_viewModel.GetBoardViewUpdater().HandleBoardCreated();
    }

    private void CreateNextBatchOfBlocks()
    {
        // Its only caller, OnNewBlocksCreated, has already destroyed the previous views through
        // ClearAllBlocks, so this only resets the list.
        m_blockViews.Clear();

        int blockIndex = 0;
        foreach (Block block in m_viewModel.AvailableBlocks)
        {
            // The running index passed to CreateBlock equals the view's slot in m_blockViews.
            BlockView blockView = CreateBlock(block, true, true, blockIndex++);
            // Added before SlideBlockInside, which looks the view up by index; a view not yet in
            // the list would get -1 and slide in from the right.
            m_blockViews.Add(blockView);

            float s = ViewConsts.OUTSIDE_BLOCK_SCALE;
            blockView.transform.localScale = new Vector3(s, s, s);

            SlideBlockInside(blockView);
            // Plain assignment replaces any callbacks the view already had.
            blockView.onRotate = OnBlockRotated;
            blockView.onWillStartDragging = OnBlockWillStartDragging;
            blockView.onStartedDragging = OnBlockStartedDragging;
            blockView.onStopDragging = OnBlockStoppedDragging;
        }
    }

    /// <summary>
    /// _index stays -1 for views that are not docked, such as the ghost preview.
    /// </summary>
    private BlockView CreateBlock(Block _block, bool _showClusterNum, bool _showSpaces, int _index = -1)
    {
        return m_viewModel.CreateBlock(_block, _showClusterNum, _showSpaces, _index);
    }

    private void SlideBlockInside(BlockView _view)
    {
        // Slot 0 enters from x = -200 and every other slot from +200, easing to the local origin
        // over 0.4 s.
        int direction = FindBlockIndex(_view) == 0 ? -1 : 1;
        _view.transform.localPosition = new Vector2(direction * 200f, 0f);
        SceneViewUtils.MoveTo(_view.transform, _view.transform.localPosition, Vector2.zero,
            TimeSpan.FromSeconds(0.4f), TimeSpan.FromSeconds(0.0f),
            UITweener.Method.EaseOut, null);
    }

    private void SlideBlockOutside(BlockView _view)
    {
        // Mirror of SlideBlockInside: slot 0 leaves to x = -200 and the others to +200, over the
        // same 0.4 s.
        int direction = FindBlockIndex(_view) == 0 ? -1 : 1;
        SceneViewUtils.MoveTo(_view.transform, Vector2.zero, new Vector2(direction * 200f, 0f),
            TimeSpan.FromSeconds(0.4f), TimeSpan.FromSeconds(0.0f),
            UITweener.Method.EaseOut, null);
    }

    // Places given block in view based on its position in the state (_index)
    // If the index cannot be determined, we just leave the block where it is
    private void PlaceBlockOnDock(BlockView _view, int _index)
    {
        if (_index < 0) return; // Couldn't find

        _view.transform.localPosition = Vector2.zero;
    }

    /// <summary>
    /// A view missing from m_blockViews yields -1, so it is left where it is.
    /// </summary>
    private void PlaceBlockOnDock(BlockView _view)
    {
        PlaceBlockOnDock(_view, FindBlockIndex(_view));
    }

    private int FindBlockIndex(BlockView _view)
    {
        // Matches by reference and returns -1 when the view is not in the list, including after
        // its slot was nulled.
        return m_blockViews.IndexOf(_view);
    }

    private void UpdateBoard()
    {
        m_boardView.UpdateAllTiles();
    }

    private void ShowGhostBlock()
    {
        // The dragged block's center is normalized and the nearest tile where the block fits is
        // found. The ghost is shown at that tile only if the view model accepts the placement
        // there, and reverse normalization maps the tile position back to where the block's pivot
        // must go.
        Vector3 nnormalizedDraggingBlockCenterPosition =
            GetNormalizedGlobalBlockPos(m_draggingBlock.transform.position, m_draggingBlock);
        Point targetEvolveTile = m_boardView.GetNearestTileWhereBlockFits(nnormalizedDraggingBlockCenterPosition,
            m_ghostBlockPreview.BlockObj);
        bool canPlace = m_viewModel.CanPlaceBlock(m_ghostBlockPreview.BlockObj, targetEvolveTile);
        if (canPlace)
        {
            m_ghostBlockPreview.gameObject.SetActive(true);
            m_ghostBlockPreview.transform.position =
                GetNormalizedGlobalBlockPos(m_boardView.GetTileAt(targetEvolveTile).transform.position,
                    m_draggingBlock, true);
        }
        else
        {
            m_ghostBlockPreview.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shifts the given point "_globalPos" so that shape normalization is taken into account.
    /// </summary>
    /// <param name="_globalPos">The position to be normalized.</param>
    /// <param name="_view">View that will be positioned in _pos.</param>
    /// <param name="_reverse">True to do the normalization for the supplied _pos, or false if _pos is already normalized (so it does reverse(globalPosFromNormalizedPos) = normalizedPosFromGlobalPos)</param>
    public static Vector3 GetNormalizedGlobalBlockPos(Vector3 _globalPos, BlockView _view, bool _reverse = false)
    {
        // Worked example: for a block with 3 columns and 2 rows, the point moves in the view's
        // local space by -2 tile widths in x and +1 tile height in y. With _reverse the shifts are
        // +2 widths and -1 height, which undoes the first. A 1x1 block is never shifted.
        float w = ViewUtils.TileWidthFull * 1f;
        float h = ViewUtils.TileHeightFull * 1f;
        int dir = _reverse ? -1 : 1;

        // Working in the view's local space makes the shift follow the view's own scale and
        // rotation before the point is converted back to world space.
        Vector3 localToCenter = _view.transform.InverseTransformPoint(_globalPos);
        localToCenter.x -= dir * w * (_view.BlockObj.Columns - 1);
        localToCenter.y += dir * h * (_view.BlockObj.Rows - 1);
        _globalPos = _view.transform.TransformPoint(localToCenter);
        return _globalPos;
    }

    private void CheckUpdateBoardProgress()
    {
        if (!m_viewModel.DoesBoardEvolve)
        {
            return;
        }

        // Passes the current size, the upcoming size and the progress toward it.
        m_boardProgress.UpdateProgress(m_viewModel.CurrentBoardSize,
            m_viewModel.UpcomingBoardSize,
            m_viewModel.CurrentBoardProgress);
    }

    private void StopDragging()
    {
        // Called after the view model reports the placement result. Destroying the ghost here also
        // stops Update's per-frame tracking.
        m_draggingBlock = null;
        m_ghostBlockPreview.Destroy();
        m_ghostBlockPreview = null;
    }

    private void CreateGhostBlock()
    {
        // The ghost copies the dragged block's data without cluster numbers, spaces or a dock
        // index, and stays hidden until ShowGhostBlock finds a valid tile.
        m_ghostBlockPreview = CreateBlock(m_draggingBlock.BlockObj, false, false);
        m_ghostBlockPreview.name = "Ghost Preview";
        m_ghostBlockPreview.SetOpacity(ViewConsts.GHOST_BLOCK_OPACITY);
        m_ghostBlockPreview.gameObject.SetActive(false);
        m_ghostBlockPreview.SetDepthStartingAt(0);
    }

    private void UpdateScore(int _score)
    {
        m_scoreRoller.RollTo(_score);
    }

    private void OnResultsWillShow()
    {
        // Handlers are detached first so no view-model callbacks reach the scene while results are
        // up; InitAndStart reattaches them on replay.
        RemoveDelegates();
        ClearAllBlocks();
        MakeChangesForResults();
    }

    private void MakeChangesForResults()
    {
        m_pauseButton.gameObject.SetActive(false);
        // The score label slides up 26 units using the result panel's slide duration and delay,
        // and the pause button and cheat menu are hidden.
        TweenPosition tw = UITweener.Begin<TweenPosition>(m_scoreLabel.gameObject, (float) ResultPanel.SlideDur.TotalSeconds,
            (float) ResultPanel.SlideDelay.TotalSeconds);
        tw.from = m_scoreLabelOriginalPos;
        tw.to = new Vector3(m_scoreLabelOriginalPos.x, m_scoreLabelOriginalPos.y + 26f, m_scoreLabelOriginalPos.z);
        tw.method = UITweener.Method.EaseOut;
        var cheatMenu = transform.Find("Cheat");
        cheatMenu.gameObject.SetActive(false);
    }

    //covers swap functionality
    private void PrepareForBlockSwap()
    {
        // Every remaining docked block slides out; the swap sound is delayed 0.4 s, the length of
        // the slide.
        foreach (var blockView in m_blockViews)
        {
            if (blockView == null) continue;
            SlideBlockOutside(blockView);
        }

        DelayedActions.Execute(() => SoundMgr.Play("PowerUpBlockRefresh"), 0.4f);
    }

    private void RevertChangesForResults()
    {
        // Slides the label back from 32 units above its resting position with no delay, e.g. from
        // y 132 to y 100 when it rests at 100. The pause button returns only when the tween ends.
        TweenPosition tw = UITweener.Begin<TweenPosition>(m_scoreLabel.gameObject, (float) ResultPanel.SlideDur.TotalSeconds, 0f);
        tw.from = new Vector3(m_scoreLabelOriginalPos.x, m_scoreLabelOriginalPos.y + 32f, m_scoreLabelOriginalPos.z);
        tw.to = m_scoreLabelOriginalPos;
        tw.method = UITweener.Method.EaseOut;
        tw.SetOnFinished(delegate
        {
            m_pauseButton.gameObject.SetActive(true);
        });
        CheckUpdateCheatMenu();
    }

    private void HandleRequestForShowingBlockRotation(ShowBlockRotationEvent _event)
    {
        // Ignored while a block is being dragged.
        if (m_draggingBlock != null) return;

        BlockView blockView = m_blockViews[_event.BlockIndex];
        // Ensure that some block is rotated
        if (blockView == null)
        {
            // If the requested slot was already placed, the loop ends holding the last non-null
            // block in the list.
            foreach (BlockView b in m_blockViews)
            {
                if (b == null) continue;
                blockView = b;
            }
        }

        // The event receives the view before RotateAndRebuild runs.
        _event.OnBlockWillRotate(blockView);
        blockView.RotateAndRebuild();
    }

    private void HandleRequestForBlinkingBlocks()
    {
        // Each remaining docked block blinks 3 times; the request is skipped during a drag.
        if (m_draggingBlock != null) return;

        foreach (var blockView in m_blockViews)
        {
            if (blockView == null) continue;
            blockView.Blink(3);
        }
    }

    private void HandleRequestForBlinkingLargestCluster()
    {
        ViewUtils.BlinkLargestCluster(m_boardView, 3);
        // Placement stays off for as long as 3 tile blinks take, then DisableBlockPlacementFor
        // turns it back on.
        DisableBlockPlacementFor(ViewConsts.GetTileBlinkDur(3));
    }

    private void HandleRequestForDemoDragging(DragDemoBlockEvent _event)
    {
        BlockView blockView = m_blockViews[_event.BlockIndex];
        // Nothing is shown for a placed slot or for the block currently being dragged.
        if (blockView == null) return;
        if (blockView == m_draggingBlock) return;

        // The demo copy starts at the slot's container position, drawn from depth 100 and at demo
        // opacity. The event gets it together with the target tile's transform.
        m_demoBlock = CreateBlock(blockView.BlockObj, true, false, _event.BlockIndex);
        m_demoBlock.transform.position = m_viewModel.GetBlockContainerByIndex(_event.BlockIndex).transform.position;
        m_demoBlock.name = "Demo Block";
        m_demoBlock.SetDepthStartingAt(100);
        m_demoBlock.SetOpacity(ViewConsts.DEMO_BLOCK_OPACITY);
        _event.OnBlockCreated(m_demoBlock, m_boardView.GetTileAt(_event.TargetPos).transform);
    }

    private void ShowScoreBonus(BonusInfo _bonus)
    {
        // Each bonus appears after DelayOnSignificantEvent; bonuses from one score change share
        // that delay.
        DelayedActions.Execute(() => ViewFactory.CreateScoreBonus(_bonus, transform),
            ViewConsts.DelayOnSignificantEvent);
    }

    private void ClearAllBlocks()
    {
        foreach (var blockView in m_blockViews)
        {
            if (blockView != null)
                blockView.Destroy();
        }
        // Clearing resets slot indices, so the next batch starts again at index 0.
        m_blockViews.Clear();
    }

    /// <summary>
    /// WARNING: Does not revert back after set timeout.
    /// </summary>
    private void DisableBlockPlacementFor()
    {
        m_allowedToPlaceBlocks = false;
    }

    private void DisableBlockPlacementFor(TimeSpan _delay)
    {
        DisableBlockPlacementFor();
        // Placement is turned back on by a delayed action after _delay.
        DelayedActions.Execute(() => EnableBlockPlacement(), _delay);
    }

    private void EnableBlockPlacement()
    {
        m_allowedToPlaceBlocks = true;
    }

    /// <summary>
    /// During a drag, every other docked block stops taking touches until EnableTouchOnAllBlocks
    /// runs on drop.
    /// </summary>
    private void DisableTouchOnNonDraggedBlocks()
    {
        foreach (var blockView in m_blockViews)
        {
            if (blockView != null && blockView != m_draggingBlock)
                blockView.DisableTouch();
        }
    }

    private void DisableTouchOnAllBlocks()
    {
        foreach (var blockView in m_blockViews)
        {
            if (blockView != null)
                blockView.DisableTouch();
        }
    }

    private void EnableTouchOnAllBlocks()
    {
        foreach (var blockView in m_blockViews)
        {
            if (blockView != null)
                blockView.EnableTouch();
        }
    }

    public void onButtonClicked(string name)
    {
        // Public entry that forwards a clicked button's name to OnButtonUp.
        OnButtonUp(name);
    }

    private void OnBlockRotated(BlockView _view)
    {
        m_viewModel.HandleBlockRotated(_view);
    }

    private void OnBlockWillStartDragging(BlockView _view)
    {
        SoundMgr.Play("BlockLifted");
    }

    private void OnBlockStartedDragging(BlockView _view)
    {
        // Set before CreateGhostBlock, which copies this block's data, and before
        // DisableTouchOnNonDraggedBlocks, which must exclude it.
        m_draggingBlock = _view;
        m_draggingBlock.HideSpaces();

        CreateGhostBlock();
        DisableTouchOnNonDraggedBlocks();
        // Starting a real drag removes any tutorial demo block and the "default" tutorial hand.
        if (m_demoBlock != null)
        {
            m_demoBlock.Destroy();
            m_demoBlock = null;
            TutorialFactory.DestroyTutorialHand("default");
        }
    }

    private void OnBlockStoppedDragging(BlockView _view)
    {
        Point targetTile;
        // With placement disabled, target (-1, -1) is handed to PlaceBlock instead of a board
        // tile.
        if (m_allowedToPlaceBlocks)
        {
            Vector3 pos = _view.transform.position;
            targetTile = m_boardView.GetNearestTileWhereBlockFits(
                GetNormalizedGlobalBlockPos(_view.transform.position, _view)
                , _view.BlockObj);
        }
        else
        {
            targetTile = new Point(-1, -1);
        }

        // Spaces and touch are restored before the view model decides; its success or failure
        // callback then finishes the drag.
        _view.ShowSpaces();
        EnableTouchOnAllBlocks();
        m_viewModel.PlaceBlock(_view.BlockObj, targetTile);
    }

    private void OnBlockPlacedOnBoardSuccess(BlockPlacement _placement)
    {
        // The sound, the tile redraw and the updater's placement animation all run before the view
        // is destroyed.
        SoundMgr.Play(SoundIDs.BlockPlaced(_placement.BlockObj));
        m_boardView.UpdateAllTiles();
        m_viewModel.GetBoardViewUpdater().HandleBlockPlacedOnBoard(_placement);
        // Remove reference to the block we just placed, before we request the full batch of views to be re-drawn
        try
        {
            // If the dragged view is not in the list, IndexOf gives -1, the indexer throws, and
            // the empty catch lets destruction continue.
            int idx = m_blockViews.IndexOf(m_draggingBlock);
            m_blockViews[idx] = null;
        }
        catch (Exception)
        {
        }

        // Destroyed explicitly because its slot no longer references it, so ClearAllBlocks would
        // skip it.
        m_draggingBlock.Destroy();
        StopDragging();
    }

    private void OnBlockPlacedOnBoardFailure(BlockPlacement _placement)
    {
        SoundMgr.Play("BlockReturned");
        // The rejected block goes back to its dock slot and the ghost is removed.
        PlaceBlockOnDock(m_draggingBlock);
        StopDragging();
    }

    private void OnNewBlocksCreated()
    {
        // The whole batch is rebuilt, including slots that still hold unplaced blocks.
        ClearAllBlocks();
        CreateNextBatchOfBlocks();
    }

    private void OnScoreChanged(int _newScore, IList<BonusInfo> _bonuses)
    {
        UpdateScore(_newScore);
        foreach (BonusInfo bonus in _bonuses)
        {
            ShowScoreBonus(bonus);
        }
    }

    private void OnGameLost(LoseConditions _conditions)
    {
        SoundMgr.Play("GameLost");
        m_boardView.UpdateAllTiles();
        // All blocks stop taking touches, then the reason picks the loss animation; other reasons
        // get only the sound and the tile redraw.
        DisableTouchOnAllBlocks();

        switch (_conditions.Reason)
        {
            case LoseReason.NoBlockFits:
                m_viewModel.GetBlockViewHandler().OnGameLostByNonfittingBlocks(m_blockViews);
                break;
            case LoseReason.MaxClusterSize:
                m_viewModel.GetBoardViewUpdater().HandleMaxClusterSizeExceeded();
                break;
        }

        // LoseReasonSeqCompletedEvent is dispatched after DelayOnLose, whatever the reason.
        DelayedActions.Execute(() => DispatchEvent(new LoseReasonSeqCompletedEvent()), ViewConsts.DelayOnLose);
    }

    private void OnSignificantGameEvent(SignificantEvent _event, object _info)
    {
        // Progress is refreshed on every significant event, before the event-specific handling.
        CheckUpdateBoardProgress();

        // The type of _info depends on the event: line lists, a cluster, or point lists. The casts
        // use as, so a payload of the wrong type becomes null.
        switch (_event)
        {
            case SignificantEvent.LineWillBeRemoved:
                m_viewModel.GetBoardViewUpdater().HandleLineWillBeRemoved(_info as IList<LineInfo>);
                break;
            case SignificantEvent.LineRemoved:
                var lines = _info as IList<LineInfo>;
                // The sound is chosen from the number of removed lines.
                SoundMgr.Play(SoundIDs.LinesFilled(lines.Count));
                m_viewModel.GetBoardViewUpdater().HandleLineRemoved(lines);
                m_boardView.UpdateAllTiles();
                break;
            case SignificantEvent.ClusterRemoved:
                m_viewModel.GetBoardViewUpdater().HandleClusterRemoved(_info as BoardTileCluster);
                break;
            case SignificantEvent.BoardSizeChanged:
                SoundMgr.Play("BoardExpanded");
                m_viewModel.GetBoardViewUpdater().HandleBoardSizeChanged(_info as IList<Point>, m_viewModel.Board);
                break;
            case SignificantEvent.ExtraLifeWillRemoveTiles:
                m_viewModel.GetBoardViewUpdater().HandleExtraLifeWillRemoveTiles(_info as IList<Point>);
                break;
            case SignificantEvent.ExtraLifeRemovedTiles:
                m_viewModel.GetBoardViewUpdater().HandleExtraLifeRemovedTiles(_info as IList<Point>);
                m_boardView.UpdateAllTiles();
                break;
        }
    }

    private void OnBoardTilePressed(Point _pos)
    {
        // Presses after game over are ignored; otherwise the view model handles the tile and all
        // tiles are redrawn.
        if (m_viewModel.IsGameOver()) return;

        m_viewModel.HandleBoardTilePressed(_pos);
        m_boardView.UpdateAllTiles();
    }

    #region UI Events

    private void OnButtonUp(string _name)
    {
        // Order matters: the exact cheat names are tested before the generic prefix. Otherwise
        // "btn_cheatIncreaseRemovedLines2" would reach Enum.Parse as "IncreaseRemovedLines2"
        // instead of applying amount 2.
        if (_name == kPauseBtn)
        {
            PanelFactory.CreatePauseGamePanel();
        }
        else if (_name == kSwapBlocksBtn)
        {
            DispatchEvent(new SwapBlocksButtonClickedEvent());
        }
        else if (_name == GetCheatBtnName(CheatMethod.IncreaseRemovedLines))
        {
            Cheats.ApplyCheat(CheatMethod.IncreaseRemovedLines, m_viewModel, 1);
            UpdateBoard();
        }
        else if (_name == GetCheatBtnName(CheatMethod.IncreaseRemovedLines, "2"))
        {
            Cheats.ApplyCheat(CheatMethod.IncreaseRemovedLines, m_viewModel, 2);
            UpdateBoard();
        }
        else if (_name.StartsWith("btn_cheat"))
        {
            // Generic cheat: the name after "btn_cheat" is parsed as a CheatMethod and applied
            // with amount 1. Enum.Parse throws for a name that is not a member.
            Cheats.ApplyCheat((CheatMethod) Enum.Parse(typeof(CheatMethod), _name.Replace("btn_cheat", "")),
                m_viewModel, 1);
            UpdateBoard();
        }
    }

    private string GetCheatBtnName(CheatMethod _method, string _suffix = "")
    {
        // The enum converts to its member name, e.g. IncreaseRemovedLines with suffix "2" gives
        // "btn_cheatIncreaseRemovedLines2".
        return "btn_cheat" + _method + _suffix;
    }

    #endregion UI Events

    protected override void OnBackBtnPressed()
    {
        // The back button opens the same pause panel as the pause button.
        PanelFactory.CreatePauseGamePanel();
    }

    protected override void OnNotifyCustom(ValleRia.Events.Event _event)
    {
        // Events are matched by their type string and cast with as to the event class the handler
        // expects.
        if (_event.type == "UpdateExtraLifeIndicator")
        {
            UpdateExtaLifeIndicator(_event as UpdateExtraLifeIndicatorEvent);
        }
        else if (_event.type == "ReplayGame")
        {
            RestartGame();
        }
        else if (_event.type == "ApplyExtraLife")
        {
            ApplyExtraLife();
        }
        else if (_event.type == "ApplyGameOver")
        {
            ApplyGameOver();
        }
        else if (_event.type == "ResultResetAnimsStarted")
        {
            RevertChangesForResults();
        }
        else if (_event.type == "PrepareForBlockSwap")
        {
            PrepareForBlockSwap();
        }
        else if (_event.type == "ShowBlockRotation")
        {
            HandleRequestForShowingBlockRotation(_event as ShowBlockRotationEvent);
        }
        else if (_event.type == "BlinkBlocks")
        {
            HandleRequestForBlinkingBlocks();
        }
        else if (_event.type == "BlinkLargestCluster")
        {
            HandleRequestForBlinkingLargestCluster();
        }
        else if (_event.type == "DragDemoBlock")
        {
            HandleRequestForDemoDragging(_event as DragDemoBlockEvent);
        }
    }
}
