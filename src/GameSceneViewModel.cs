/*
 * Sits between a Game and the scene's views. It builds the board view and its updater from a
 * config factory, forwards player actions to the game, and relays the game's events to its own
 * public delegates for the views to handle. The root transform must be set with SetViews before
 * Initialize, because Initialize looks up child objects under it and subscribes to the game's
 * events last. The relays skip new-block updates after game over and delay most significant
 * events. Queries such as score, board and evolving-board progress read straight from the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ValleRia.Actions;
using ValleRia.Application;
using ValleRia.Ads;
using ValleRia.Games;
using ValleRia.Logging;
using UnityEngine;
using Logger = ValleRia.Logging.Logger;

public class GameSceneViewModel
{
	/// <summary>
	/// Each public delegate is invoked without a null check, so it must be assigned before the game
	/// raises the matching event.
	/// </summary>
	public OnNewBlocksCreated onNewBlocksCreated;
	public OnScoreChanged onScoreChanged;
	public OnBlockPlacedOnBoardResult onBlockPlacedOnBoardSuccess;
	public OnBlockPlacedOnBoardResult onBlockPlacedOnBoardFailure;
	public OnGameLost onGameLost;
	public OnResultsWillShow onResultsWillShow;
	public OnSignificantEvent onSignificantEvent;
	
	////////////////////////////////////////////
	////////////////////////////////////////////
	//                  public

	public GameSceneViewModel(Game _game, IConfigFactory _configFactory)
	{
		m_configFactory = _configFactory;
		m_game = _game;
	}
	
	public void SetViews(Transform _root)
	{
		m_root = _root;
	}

	public void Initialize()
	{
		// The updater gets the AnimatedTiles child of the root. It must exist before the board
		// view is created, since CreateBoardView receives it.
		m_boardViewUpdater = m_configFactory.GetBoardViewUpdater(m_root.Find(kAnimatedTiles));
		m_blockViewHandler = m_configFactory.GetBlockViewHandler();
		
		m_boardView = ViewFactory.CreateBoardView(m_game.Board, GetBoardViewUpdater(), m_root, 0);
		// The updater is initialized only after the board view exists, because it takes that view.
		m_boardViewUpdater.Initialize(m_boardView);

		AddDelegates();
		
	}

	public void StartGame()
	{
		m_game.Start();
	}

	public void PrepareForResults()
	{
		onResultsWillShow();
	}

	public void PlaceBlock(Block _block, Point _pos)
	{
		m_game.PlaceBlock(_block, _pos);
	}

	public void CreateNextBatchOfBlocks()
	{
		m_game.CreateNextBatchOfBlocks();
	}

	public void HandleBoardTilePressed(Point _pos)
	{
		m_game.OnBoardTilePressed(_pos);
	}
	
	public void HandleBlockRotated(BlockView _view)
	{
		// Passes the game the block model behind the view, not the view itself.
		m_game.OnBlockRotated(_view.BlockObj);
	}

	/*
	 * Applies cheat immediately - without any actions from the game
	 */ 
	public void ApplyCheat(CheatMethod _method, object _info=null)
	{
		m_game.ApplyCheat(_method, _info);
	}

	public BoardView GetBoardView()
	{
		return m_boardView;
	}

	public BlockView CreateBlock(Block _block, bool _showClusterNum, bool _showSpaces, int _index)
	{
		Transform parentTr;
		// An index of -1 parents the block directly to the root instead of a numbered container.
		if (_index == -1)
		{
			parentTr = m_root;
		}
		else
		{
			parentTr = GetBlockContainerByIndex(_index);
		}

		return ViewFactory.CreateBlockView(_block, GetBlockViewHandler(),
			_showSpaces, _showClusterNum, AllowBlockRotation, parentTr);
	}

	public Transform GetBlockContainerByIndex(int _index)
	{
		// Container names are 1-based, so index 0 resolves to BottomControlsPanel/BlockContainer1.
		return m_root.Find(kBottomControlsPanel).Find(string.Format(kBlockContainerFormat, _index + 1));
	}

	public IBoardViewUpdater GetBoardViewUpdater()
	{
		return m_boardViewUpdater;
	}

	public IBlockViewHandler GetBlockViewHandler()
	{
		return m_blockViewHandler;
	}

	public INumberRoller GetNumberRoller(INumericDisplay _display)
	{
		// A new roller is created on each call.
		return new AccelNumberRoller(_display, 4f, 1.11f);
	}
	
	public int AvailableBlocksBatchSize
	{
		get
		{
			return m_game.AvailableBlocksBatchSize;
		}
	}
	
	public bool DoesBoardEvolve
	{
		get
		{
			// True only when the game's progress manager is an EvolvingBoardProgressManager. Check
			// this before reading the board size and progress properties below.
			return m_game.ProgressMgr is EvolvingBoardProgressManager;
		}
	}
	
	////////////////////////////////////////////
	////////////////////////////////////////////
	//                  private

	private bool AllowBlockRotation
	{
		get
		{
			return m_game.RuleParams.AllowBlockRotation;
		}
	}

	public bool CanPlaceBlock(Block _block, Point _pos)
	{
		return m_game.CanPlaceBlock(_block, _pos);
	}

	public Board Board
	{
		get
		{
			return m_game.Board;
		}
	}

	public IList<Block> AvailableBlocks
	{
		get
		{
			return m_game.AvailableBlocks;
		}
	}
	
	public GridRect CurrentBoardSize
	{
		get
		{
			try
			{
				// For any other progress manager the as cast yields null and the member access
				// throws. The error is logged and the exception is rethrown to the caller.
				return (m_game.ProgressMgr as EvolvingBoardProgressManager).CurrentSize;
			}
			catch (Exception)
			{
				Logger.Error("CurrentSize is only supported by EvolvingBoardProgressManager.");
				throw;
			}
		}
	}
	
	public GridRect UpcomingBoardSize
	{
		get
		{
			try
			{
				return (m_game.ProgressMgr as EvolvingBoardProgressManager).UpcomingSize;
			}
			catch (Exception)
			{
				Logger.Error("UpcomingSize is only supported by EvolvingBoardProgressManager.");
				throw;
			}
		}
	}
	
	public float CurrentBoardProgress
	{
		get
		{
			try
			{
				return (m_game.ProgressMgr as EvolvingBoardProgressManager).CurrentProgress;
			}
			catch (Exception)
			{
				Logger.Error("CurrentProgress is only supported by EvolvingBoardProgressManager.");
				throw;
			}
		}
	}
	
	public Camera GetScreenshotCamera()
	{
		return m_root.Find("ScreenshotCamera").GetComponent<Camera>();
	}
	
	public int Score
	{
		get
		{
			return m_game.Score;
		}
	}

	public bool IsGameOver()
	{
		return m_game.IsGameOver();
	}
	
	public LoseConditions GetLoseConditions()
	{
		return m_game.GetLoseConditions();
	}
	
	public GameResults GetResults()
	{
		return m_game.GetResults();
	}

	private void AddDelegates()
	{
		// Each handler subscribed here has a matching removal in RemoveDelegates.
		m_game.onNewBlocksCreated += OnNewBlocksCreated;
		m_game.onBlockPlacedOnBoardSuccess += OnBlockPlacedOnBoardSuccess;
		m_game.onBlockPlacedOnBoardFailure += OnBlockPlacedOnBoardFailure;
		m_game.onScoreChanged += OnScoreChanged;
		m_game.onGameLost += OnGameLost;
		m_game.onSignificantEvent += OnSignificantGameEvent;
	}
	
	private void RemoveDelegates()
	{
		m_game.onNewBlocksCreated -= OnNewBlocksCreated;
		m_game.onBlockPlacedOnBoardSuccess -= OnBlockPlacedOnBoardSuccess;
		m_game.onBlockPlacedOnBoardFailure -= OnBlockPlacedOnBoardFailure;
		m_game.onScoreChanged -= OnScoreChanged;
		m_game.onGameLost -= OnGameLost;
		m_game.onSignificantEvent -= OnSignificantGameEvent;
	}
	
	private void OnBlockPlacedOnBoardSuccess(BlockPlacement _placement)
	{
		onBlockPlacedOnBoardSuccess(_placement);
	}
	
	private void OnBlockPlacedOnBoardFailure(BlockPlacement _placement)
	{
		onBlockPlacedOnBoardFailure(_placement);
	}
	
	private void OnNewBlocksCreated()
	{
		// Once the game is over, listeners are not told about new blocks.
		if (m_game.IsGameOver())
			return; // no need to update - game is lost
		
		onNewBlocksCreated();
	}
	
	private void OnScoreChanged(int _newScore, IList<BonusInfo> _bonuses)
	{
		onScoreChanged(_newScore, _bonuses);
	}
	
	private void OnGameLost(LoseConditions _conditions)
	{
		// An ad is cached for the results placement before listeners learn that the game is lost.
		ServicesByType.GetService<IAdPublisher>().CacheAdAtPlacement("ResultsInterstitial", null);
		onGameLost(_conditions);
	}

	private void OnSignificantGameEvent(SignificantEvent _event, object _info=null)
	{
		if (_event == SignificantEvent.BoardSizeChanged) // board size change should be displayed immediately
		{
			onSignificantEvent(_event, _info);
		}
		else if (_event == SignificantEvent.BlockPlaced) // block placement shouldn't be delayed
		{
			onSignificantEvent(_event, _info);
		}
		else // event should be displayed after delay
		{
			// Every other event reaches listeners only after ViewConsts.DelayOnSignificantEvent,
			// with the event and its info captured by the lambda.
			DelayedActions.Execute(() => { onSignificantEvent(_event, _info); }, ViewConsts.DelayOnSignificantEvent);
		}
	}
	
	////////////////////////////////////////////
	////////////////////////////////////////////
	//                  fields
	
	private const string kBottomControlsPanel = "BottomControlsPanel";
	private const string kBlockContainerFormat = "BlockContainer{0}";
	private const string kAnimatedTiles = "AnimatedTiles";
	
	private Game m_game;

	private IConfigFactory m_configFactory;

	private BoardView m_boardView;

	private IBoardViewUpdater m_boardViewUpdater;
	
	private IBlockViewHandler m_blockViewHandler;

	private Transform m_root;
}
