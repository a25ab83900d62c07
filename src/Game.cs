/*
 * Holds the board, score, current batch of blocks and game-over flag, and applies player actions
 * to them: placing blocks, clearing full rows and columns, emptying color clusters, and the
 * extra-life, block-swap and cheat paths. The constructor pulls every rule object from the config
 * factory, and a savegame can then replace the score, board and blocks. Each action reports
 * through the public delegate fields and through HandleSignificantEvent, which feeds the progress
 * manager, notifies listeners and then lets the board progress manager change the board. Start is
 * the entry point after delegates are wired, and notify lets events trigger line or cluster
 * removal.
 */
using System;
using ValleRia;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using ValleRia.Events;
using ValleRia.Application;
using ValleRia.Collections;

/** Contains all the game state and logic that reacts to a player action
 * and enforces game rules. Sends game events while taking action, so listeners
 * may react further by updating the GUI, playing audio or things like that.
 */
public class Game : ICurrentBlockProvider, ValleRia.Events.IEventReceiver, ISaveGameInfoProvider {
	private Board m_board;
	private int m_score;
	private IList<Block> m_availableBlocks;
	/// <summary>
	/// Set by ApplyGameOver and cleared only by ApplyExtraLife; while set, CheckGameOver does
	/// nothing.
	/// </summary>
	private bool m_gameOver;
	/// <summary>
	/// Result of the latest CheckGameOver run, even when the game was not lost; ApplyExtraLife
	/// reads its Reason and GetResults copies it.
	/// </summary>
	private LoseConditions m_loseConditions;

	private GameProgressMgr m_progressMgr;
	private IGameRuleParams m_ruleParams;
	private IGameEventHandler m_gameHandler;
	private IBoardProgressManager m_boardManager;
	private IBlockFactory m_blockFactory;
	private IColorFactory m_colorFactory;
	private ILoseConditionChecker m_loseChecker;
	private IScoreCalculator m_scoreCalculator;
	private IBonusFilter m_bonusFilter;
	private IExtraLifeExecutor m_extraLifeExec;

	/// <summary>
	/// onNewBlocksCreated, onGameLost and onSignificantEvent are null-checked, but the placement,
	/// failure and score delegates are called directly, so they must be assigned before PlaceBlock
	/// or AddScore runs.
	/// </summary>
	public OnNewBlocksCreated onNewBlocksCreated;
	public OnBlockPlacedOnBoardResult onBlockPlacedOnBoardSuccess;
	public OnBlockPlacedOnBoardResult onBlockPlacedOnBoardFailure;
	public OnScoreChanged onScoreChanged;
	public OnGameLost onGameLost;
	public OnSignificantEvent onSignificantEvent;

	public Game(IConfigFactory _configFactory, ISavegame _savegame) {
		m_score = 0;
		m_loseConditions = new LoseConditions();
		m_availableBlocks = new List<Block>();

		m_progressMgr = _configFactory.GetProgressMgr();
		m_ruleParams = _configFactory.GetRuleParams();
		// The handler gets this game so it can call back, for example into PlaceBlock or
		// RemoveFilledLines.
		m_gameHandler = _configFactory.GetEventHandler(this);
		m_boardManager = _configFactory.GetBoardProgressManager();
		m_board = _configFactory.GetBoard();
		m_blockFactory = _configFactory.GetBlockFactory();
		m_colorFactory = _configFactory.GetColorFactory();
		m_loseChecker = _configFactory.GetLoseCondition();
		m_scoreCalculator = _configFactory.GetScoreCalculator();

		// These two are fixed implementations, not taken from the config factory.
		m_extraLifeExec = new StandardExtraLifeExecutor();
		m_bonusFilter = new StandardBonusFilter();

		// Runs last so saved values overwrite the board and score just taken from config.
		UpdateWithSavegame(_savegame);
	}

	/// <summary>
	/// A null savegame keeps the fresh state; a null AvailableBlocks keeps the empty list, so Start
	/// will then create a new batch.
	/// </summary>
	void UpdateWithSavegame(ISavegame _savegame) {
		if (_savegame == null) {
			return;
		}

		m_score = _savegame.Score;
		m_board = _savegame.Board;

		if (_savegame.AvailableBlocks != null) {
			m_availableBlocks = _savegame.AvailableBlocks;
		}
	}

	#region public interface
	/// <summary>
	/// Restored blocks are only announced; an empty batch is generated, and CreateNextBatchOfBlocks
	/// announces it itself. The lose check runs at once, so a restored game that is already lost
	/// ends here.
	/// </summary>
	public void Start() {
		if (m_availableBlocks.Count == 0) {
			CreateNextBatchOfBlocks();
		} else {
			if (onNewBlocksCreated != null) {
				onNewBlocksCreated();
			}
		}

		HandleSignificantEvent(SignificantEvent.GameStarted);
		CheckGameOver();
	}

	#region rules and config
	public int AvailableBlocksBatchSize {
		get { return m_ruleParams.BlockBatchSize; }
	}

	public IScoreCalculator ScoreCalculator {
		get { return m_scoreCalculator; }
	}

	public IGameRuleParams RuleParams {
		get { return m_ruleParams; }
	}

	public IBoardProgressManager ProgressMgr {
		get { return m_boardManager; }
	}
	#endregion

	#region actions
	/// <summary>
	/// Checks one exact position, while the single-argument overload checks every position.
	/// </summary>
	public bool CanPlaceBlock(Block _block, Point _pos) {
		return m_board.BlockFits(_block, _pos.x, _pos.y);
	}
	
	public void PlaceBlock(Block _block, Point _pos) {
		// Built before placing so the failure callback receives it too.
		var blockPlacement = new BlockPlacement(_block, _pos);

		if (!m_board.PlaceBlock(_block, _pos.x, _pos.y)) {
			onBlockPlacedOnBoardFailure(blockPlacement);
			return;
		} else {
			// Runs before the NoBlockFits check, so when the last block is used that check sees
			// the refilled batch.
			RemoveBlock(_block);
			AddScore(m_scoreCalculator.GetScoreForPlacedBlock(m_board, _block.Tiles));
			onBlockPlacedOnBoardSuccess(blockPlacement);
			HandleSignificantEvent(SignificantEvent.BlockPlaced, blockPlacement);
			// Cluster size is checked first; the handler then gets a lose reason from
			// PeekGameOver, which records nothing, and only afterwards is NoBlockFits applied.
			CheckGameOver(LoseReason.MaxClusterSize);
			m_gameHandler.HandleBlockPlacedOnBoard(_block, _pos, m_board, PeekGameOver());
			CheckGameOver(LoseReason.NoBlockFits);
		}

		// Reached only after a successful placement, because the failure branch returns.
		HandleSignificantEvent(SignificantEvent.BoardHasNewState, m_board);
	}

	/// <summary>
	/// Remove filled rows and columns.
	/// </summary>
	/// <returns><c>true</c>, if filled lines were removed, <c>false</c> otherwise.</returns>
	public bool RemoveFilledLines(bool _removeSameColorOnly) {
		// Rows and columns are both gathered before anything is emptied, so a tile where a full
		// row and a full column cross appears in both lists.
		var rows = m_board.GetFullRows(true, !_removeSameColorOnly).ToList();
		var cols = m_board.GetFullColumns(true, !_removeSameColorOnly).ToList();

		bool anyFilledLines = false;

		var allLines = new List<LineInfo>(rows);
		allLines.AddRange(cols);

		if (allLines.Count > 0) {
			// The handler is warned and the score computed while the tiles are still on the board;
			// rows and then columns are emptied, and the empty-board bonus is checked only
			// afterwards.
			m_gameHandler.HandleLinesWillBeRemoved(allLines);
			AddScore(m_scoreCalculator.GetScoreForRemovedLines(m_board, allLines));
			HandleSignificantEvent(SignificantEvent.LineWillBeRemoved, allLines);
			m_board.EmptyUsableRows(rows.ToList().ConvertAll<int>(item => item.index).ToArray());
			m_board.EmptyUsableColumns(cols.ToList().ConvertAll<int>(item => item.index).ToArray());
			m_gameHandler.HandleLinesWereRemoved(allLines);

			if (m_board.IsEmpty()) {
				AddScore(m_scoreCalculator.GetScoreForEmptyBoard(m_board));
			}

			HandleSignificantEvent(SignificantEvent.LineRemoved, allLines);
			anyFilledLines = true;
		}

		return anyFilledLines;
	}
	#endregion
	/// <summary>
	/// Draws batches of BlockBatchSize blocks until at least one can be placed. attemptsLeft-- &gt;
	/// 0 allows 30 discards: when it reaches 0 the unplaceable batch is kept, ending the loop after
	/// at most 31 batches.
	/// </summary>
	public void CreateNextBatchOfBlocks() {
		int attemptsLeft = 30;

		m_availableBlocks.Clear();

		while (m_availableBlocks.Count == 0) {
			m_availableBlocks.Clear();

			for (int i = 0; i < AvailableBlocksBatchSize; i++) {
				Block block = CreateNextBlock();
				m_availableBlocks.Add(block);
			}

			if (!CanPlaceAnyAvailableBlock()) {
				if (attemptsLeft-- > 0) {
					m_availableBlocks.Clear();
				}
			}
		}

		if (onNewBlocksCreated != null) {
			onNewBlocksCreated();
		}
	}

	/// <summary>
	/// Returns true if a certain block could be placed anywhere without rotation.
	/// </summary>
	/// <param name="_block">Block.</param>
	public bool CanPlaceBlock(Block _block) {
		return m_board.BlockFitsAnywhere(_block, false);
	}
	
	/// <summary>
	/// The second check uses the rule's rotation flag; when rotation is off it repeats the first.
	/// An empty batch yields false.
	/// </summary>
	public bool CanPlaceAnyAvailableBlock() {
		foreach (var block in m_availableBlocks) {
			// if it can fit now, that's fine
			if (CanPlaceBlock(block)) {
				return true;
			}
			
			// if it could fit if rotated, that's fine, too
			if (m_board.BlockFitsAnywhere(block, m_ruleParams.AllowBlockRotation)) {
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// The cluster is read before it is emptied, so the event carries its tiles. The first tile
	/// decides whether the cluster is a color; empty and non-color clusters are ignored.
	/// </summary>
	public void EmptyClusterAt(Point _pos) {
		var cluster = m_board.GetClusterAt(_pos.x, _pos.y);
		if (cluster.Count == 0) {
			return;
		}

		var tile = cluster.Tiles[0];
		if (!ModelConsts.IsColor(tile.TileObj.BaseType)) {
			return;
		}

		bool clusterEmptied = m_board.EmptyClusterAt(_pos.x, _pos.y);
		if (clusterEmptied) {
			HandleSignificantEvent(SignificantEvent.ClusterRemoved, cluster);
		}
	}

	/// <summary>
	/// Unlike RemoveFilledLines, EmptyRows and EmptyColumns add no score and raise no events.
	/// </summary>
	public void EmptyRows(params int[] _rows) {
		m_board.EmptyRows(_rows);
	}

	public void EmptyColumns(params int[] _columns) {
		m_board.EmptyColumns(_columns);
	}

	public Board Board {
		get { return m_board; }
	}

	public IList<Block> AvailableBlocks {
		get { return m_availableBlocks; }
	}

	public int Score {
		get { return m_score; }
	}

	public int Progress {
		get { return m_progressMgr.CurrentProgress; }
	}

	public bool IsGameOver() {
		return m_gameOver;
	}

	public LoseConditions GetLoseConditions() {
		return m_loseConditions;
	}

	public IReadOnlyGameStats Stats { get { return m_progressMgr.Stats; } }

	public ISavegame GetSavegameState() {
		return new Savegame {
			Board = m_board,
			AvailableBlocks = m_availableBlocks,
			Progress = Progress,
			Score = Score,
			Stats = Stats
		};
	}

	public GameResults GetResults() {
		var g = new GameResults(m_progressMgr.Stats, m_score);
		g.SetLoseConditions(m_loseConditions);
		return g;
	}

	/// <summary>
	/// _info must be a boxed float for FillBoard, or a boxed int for IncreaseRemovedLines and
	/// BreakLargestCluster; any other value makes the as-cast null, and .Value then throws
	/// InvalidOperationException.
	/// </summary>
	public void ApplyCheat(CheatMethod _method, object _info = null) {
		switch(_method) {
		case CheatMethod.FillBoard:
			var val = _info as float?;
			CheatFillMostOfTheBoard(val.Value);
			break;

		case CheatMethod.EmptyBoard:
			m_board.EmptyAll(true);
			break;

		case CheatMethod.GenerateNewBlocks:
			CreateNextBatchOfBlocks();
			break;

		case CheatMethod.GenerateLargeBlocks:
			CheatGenerateLargeBlocks();
			break;

		case CheatMethod.GenerateSingleColorBlocks:
			CheatGenerateSingleColorBlocks();
			break;

		case CheatMethod.IncreaseRemovedLines:
			var ivalue = _info as int?;
			CheatAddLineProgress((uint)ivalue.Value);
			break;

		case CheatMethod.BreakLargestCluster:
			var ivalue1 = _info as int?;
			CheatBreakLargestCluster(ivalue1.Value);
			break;
		}
	}

	void CheatFillMostOfTheBoard(float _percent) {
		var emptyTiles = m_board.Tiles.Where(tile => tile.TileObj.BaseType == TileBaseType.Empty);
		// The cast truncates: with 37 empty tiles and 0.5, 18.5 becomes 18 tiles to fill.
		var count = (int)(_percent * emptyTiles.Count());
		var tilesToFill = emptyTiles.GetRandom(count, ServicesByType.GetService<System.Random>());

		foreach (var tile in tilesToFill) {
			m_board.ReplaceTile(tile.X, tile.Y, new Tile(ModelConsts.GetRandomColor()));
		}
	}

	/// <summary>
	/// Removes full lines of any color, then raises LineRemoved with _steps row entries at index 0
	/// and no tiles, so listeners count that many lines without any board change.
	/// </summary>
	void CheatAddLineProgress(uint _steps) {
		RemoveFilledLines(false);

		var lines = new List<LineInfo>();
		for (var i = 0; i < _steps; ++i) {
			lines.Add(new LineInfo(LineType.Row, 0));
		}

		HandleSignificantEvent(SignificantEvent.LineRemoved, lines);
	}

	/// <summary>
	/// The first block is one of the three large shapes and the rest are Doubles; placeability is
	/// not checked.
	/// </summary>
	void CheatGenerateLargeBlocks() {
		m_availableBlocks.Clear();

		var random = ServicesByType.GetService<System.Random>();
		var shapes = new List<BlockShape> {
			BlockShape.SquareBig,
			BlockShape.SquareBigGapped,
			BlockShape.Rect
		};

		var factory = new RandomColorFactory();
		for (int i = 0; i < AvailableBlocksBatchSize; i++) {
			Block block;
			if (i == 0) {
				block = RawBlockFactory.Create(shapes.GetRandom(random));
			} else {
				block = RawBlockFactory.Create(BlockShape.Double);
			}

			factory.PaintBlock(block);
			m_availableBlocks.Add(block);
		}

		if (onNewBlocksCreated != null) {
			onNewBlocksCreated();
		}
	}

	/// <summary>
	/// Blocks come straight from RawBlockFactory and are not passed through any color factory.
	/// </summary>
	void CheatGenerateSingleColorBlocks() {
		var random = ServicesByType.GetService<System.Random>();
		var shapes = new List<BlockShape> {
			BlockShape.Double,
			BlockShape.Triple,
			BlockShape.Quad,
			BlockShape.Rect
		};

		m_availableBlocks.Clear();
		for (int i = 0; i < AvailableBlocksBatchSize; i++) {
			var shape = shapes.GetRandom(random);

			Block block = RawBlockFactory.Create(shape);

			m_availableBlocks.Add(block);
		}
		
		if (onNewBlocksCreated != null) {
			onNewBlocksCreated();
		}
	}

	void CheatBreakLargestCluster(int _maxTiles) {
		var largestCluster = m_board.GetLargestColorCluster();
		if (largestCluster == null) {
			return;
		}

		var tiles = new List<BoardTile>(largestCluster.Tiles);
		// Leaves _maxTiles tiles in the cluster: with 15 tiles and _maxTiles 10, 5 random tiles
		// are emptied.
		var remainingTiles = largestCluster.Count - _maxTiles;
		var tilesToReplace = tiles.GetRandom(remainingTiles, ServicesByType.GetService<System.Random>());
		m_board.ReplaceTiles(tilesToReplace.ToList(), TileBaseType.Empty);
	}

	#region callbacks
	public void OnBoardTilePressed(Point _pos) {
		m_gameHandler.HandleBoardTilePressed(_pos);
	}

	public void OnBlockRotated(Block _block) {
		HandleSignificantEvent(SignificantEvent.BlockRotated, _block);
	}
	#endregion
	#endregion

	#region private methods

	/// <summary>
	/// The block factory picks the shape and the color factory paints it.
	/// </summary>
	Block CreateNextBlock() {
		return m_colorFactory.PaintBlock(m_blockFactory.CreateNext());
	}

	/// <summary>
	/// Using the last block of a batch triggers a new batch at once.
	/// </summary>
	void RemoveBlock(Block _block) {
		m_availableBlocks.Remove(_block);
		if (m_availableBlocks.Count == 0) {
			CreateNextBatchOfBlocks();
		}
	}

	/// <summary>
	/// Checks the game over conditions but doesn't actually apply the game over logic
	/// </summary>
	/// <returns>The game over.</returns>
	public LoseReason PeekGameOver() {
		return m_loseChecker.CheckGameOver(m_board, this, null).Reason;
	}

	/// <summary>
	/// Clears the game-over flag, empties the tiles chosen for the stored lose reason (tile points
	/// are taken before emptying so both events report the same points), then replaces the batch
	/// with small shapes. No lose check is run afterwards.
	/// </summary>
	public void ApplyExtraLife() {
		m_gameOver = false;

		var tiles = m_extraLifeExec.GetTilesToRemove(m_loseConditions.Reason, m_board);
		var points = tiles.ToList().ConvertAll<Point>(item => new Point(item.X, item.Y));
		HandleSignificantEvent(SignificantEvent.ExtraLifeWillRemoveTiles, points);
		m_board.EmptyTiles(tiles);
		HandleSignificantEvent(SignificantEvent.ExtraLifeRemovedTiles, points);

		m_availableBlocks.Clear();

		var random = ServicesByType.GetService<System.Random>();
		var shapes = new List<BlockShape> {
			BlockShape.Double,
			BlockShape.DualSpaced,
			BlockShape.DualDoubleSpaced,
			BlockShape.Diagonal
		};

		var factory = new RandomColorFactory();
		for (int i = 0; i < AvailableBlocksBatchSize; i++) {
			var shape = shapes.GetRandom(random);
			Block block = factory.PaintBlock(RawBlockFactory.Create(shape));

			m_availableBlocks.Add(block);
		}

		if (onNewBlocksCreated != null) {
			onNewBlocksCreated();
		}
	}

	/// <summary>
	/// Replaces the batch with small random shapes, leaving the board and the game-over flag as
	/// they are.
	/// </summary>
	public void ApplyBlockSwap() {
		var random = ServicesByType.GetService<System.Random>();
		var shapes = new List<BlockShape> {
			BlockShape.Single,
			BlockShape.Double,
			BlockShape.DualSpaced,
			BlockShape.Diagonal
		};

		m_availableBlocks.Clear();

		var factory = new RandomColorFactory();
		for (int i = 0; i < AvailableBlocksBatchSize; i++) {
			var shape = shapes.GetRandom(random);
			Block block = factory.PaintBlock(RawBlockFactory.Create(shape));
			
			m_availableBlocks.Add(block);
		}
		
		if (onNewBlocksCreated != null) {
			onNewBlocksCreated();
		}
	}

	/// <summary>
	/// Once the game is lost the first result is kept. Otherwise the checker's result overwrites
	/// m_loseConditions even when the game is not lost.
	/// </summary>
	void CheckGameOver(params LoseReason[] _allowedReasons) {
		if (m_gameOver) {
			return;
		}

		m_loseConditions = m_loseChecker.CheckGameOver(m_board, this, _allowedReasons.ToList());
		if (m_loseConditions.Reason != LoseReason.GameNotLost) {
			ApplyGameOver();
		}
	}

	void ApplyGameOver() {
		m_gameOver = true;
		if (onGameLost != null) {
			onGameLost(m_loseConditions);
		}
	}

	/// <summary>
	/// The progress manager sees the event before listeners do; the board manager is checked after
	/// every event, and BoardSizeChanged is raised only when it reports changed points and a
	/// listener exists.
	/// </summary>
	void HandleSignificantEvent(SignificantEvent _event, object _info = null) {
		m_progressMgr.HandleSignificantEvent(_event, _info);
		if (onSignificantEvent != null) {
			onSignificantEvent(_event, _info);
		}
		IList<Point> changes = m_boardManager.CheckRenewProgress(m_board);
		if (changes.Count > 0 && onSignificantEvent != null) {
			onSignificantEvent(SignificantEvent.BoardSizeChanged, changes);
		}
	}

	#endregion

	#region public virtual events
	/// <summary>
	/// The full score is added, but listeners receive only the bonus entries the filter keeps.
	/// </summary>
	public void AddScore(ScoreInfo _extraScore) {
		SWLogger.Info("Added score: " + _extraScore);
		m_score += _extraScore.TotalScore;
		onScoreChanged(m_score, GetBonusInfo(_extraScore));
	}

	IList<BonusInfo> GetBonusInfo(ScoreInfo _extraScore) {
		return m_bonusFilter.GetBonusInfo(_extraScore);
	}
	#endregion

	#region event receiver

	/// <summary>
	/// Dispatches on the event's type string; other event types are ignored.
	/// </summary>
	public void notify(ValleRia.Events.Event _event) {
		if (_event.type == RemoveFilledLinesEvent.EVENT_ID) {
			var e = _event as RemoveFilledLinesEvent;
			RemoveFilledLines(e.RequireSameColor);
		} else if (_event.type == EmptyClusterEvent.EVENT_ID) {
			var e = _event as EmptyClusterEvent;
			EmptyClusterAt(e.Pos);
		}
	}

	#endregion
}
