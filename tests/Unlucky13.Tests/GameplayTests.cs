using System;
using System.Collections.Generic;
using System.Linq;
using ValleRia.Application;
using ValleRia.Events;
using ValleRia.Games.Flags;
using Xunit;

public class GameplayTests
{
    /// <summary>
    /// A game started as the main menu starts it (StartGameEvent through Scenes), with the game scene's
    /// stand-in. It sets the player's state the test asks for (the tutorial done or not yet begun; by
    /// default no game played yet, so PlaySession offers no extra life: that offer and the tutorial's
    /// sections open panels, which need prefabs) and puts it all back on Dispose.
    /// </summary>
    internal sealed class Play : IDisposable
    {
        /// <summary>
        /// The stats read before the test's own are written, so Dispose can write them back.
        /// </summary>
        private readonly IReadOnlyAppStats m_stats;
        /// <summary>
        /// Each tutorial section's flag as it was, restored on Dispose.
        /// </summary>
        private readonly Dictionary<string, bool> m_flags;
        /// <summary>
        /// Start reads this: with games played the session stops to offer an extra life, so
        /// GameStarted is not awaited.
        /// </summary>
        private readonly int m_gamesPlayed;

        public Play(bool _tutorial = false, int _gamesPlayed = 0) {
            AppHarness.StartUp();
            m_gamesPlayed = _gamesPlayed;
            m_stats = new StorageBasedStats().ReadAll();
            m_flags = TutorialConsts.AllTutorialSections.ToDictionary(_s => _s, _s => Flags.GetFlag(_s));
            // BlocksPlaced 0 for the tutorial game, 6 otherwise, and GamesPlayed from the argument
            // (0 by default) so no extra-life offer opens a panel.
            new StorageBasedStats().WriteAll(new MemoizedAppStats { BlocksPlaced = _tutorial ? 0 : 6, GamesPlayed = _gamesPlayed });
            foreach (string section in TutorialConsts.AllTutorialSections) {
                // Flags are true (section done) for an ordinary game, false for the tutorial game.
                Flags.SetFlagValue(section, !_tutorial);
            }
            // No savegame is left, so the game starts fresh instead of resuming one.
            Storage.Delete();
            GameSceneStandIn.Install(true);
            Start();
        }

        public static IFlagMgr Flags { get { return ServicesByType.GetService<IFlagMgr>(); } }
        public static ISavegameStorage Storage { get { return ServicesByType.GetService<ISavegameStorage>(); } }
        public GameSceneStandIn View { get { return GameSceneStandIn.Current; } }
        public Game Game { get { return View.Game; } }

        /// <summary>What the main menu's play button does (with games behind, the game waits for the extra-life question).</summary>
        public void Start() {
            GameSceneStandIn.Current = null;
            Scenes.Instance.notify(new StartGameEvent());
            // RunUntil drives the harness until the condition holds; a false result means it gave
            // up, and the assertion fails.
            Assert.True(AppHarness.RunUntil(() => View != null && (m_gamesPlayed > 0 || View.Significant.Contains(SignificantEvent.GameStarted))), "the game did not start");
        }

        /// <summary>What the pause panel's quit button does; the main menu is asked for.</summary>
        public void Quit() {
            // A new entry in LoadedScenes, and not just the last one, shows that the main menu was
            // loaded after the quit.
            int loaded = AppHarness.LoadedScenes.Count;
            PanelMgr.Instance.notify(new QuitGameEvent());
            Assert.True(AppHarness.RunUntil(() => AppHarness.LoadedScenes.Count > loaded && AppHarness.LoadedScenes.Last() == AppHarness.MainMenuScene));
        }

        /// <summary>Puts the table's tiles on the board (same size; '#' outer, ' ' empty, digits colours).</summary>
        public void SetBoard(params string[] _rows) {
            // The table must be the same size as the board, so a Board6 layout fits the 10x10
            // grid.
            Game.Board.ReplaceTilesWith(BoardUtils.FromTable(_rows).Tiles);
        }

        /// <summary>Offers these blocks instead of the present ones.</summary>
        public Block[] Offer(params string[] _blocks) {
            // Rows of a block are joined by '/', so "3/3" is one tile of colour 3 above another.
            Game.AvailableBlocks.Clear();
            foreach (string block in _blocks) {
                Game.AvailableBlocks.Add(RawBlockFactory.FromTable(block.Split('/')));
            }
            // The blocks in offer order, so tests can place them by index.
            return Game.AvailableBlocks.ToArray();
        }

        /// <summary>What GameScene does when a dragged block is dropped over a tile.</summary>
        public void Place(Block _block, int _x, int _y) {
            View.ViewModel.PlaceBlock(_block, new Point(_x, _y));
        }

        public string[] Table { get { return BoardUtils.ToTable(Game.Board).ToArray(); } }

        /// <summary>
        /// Places blocks until the game is lost: the first block that fits, turned as the player turns
        /// it (a quarter each time); while full lines are being removed none may fit for a few frames.
        /// </summary>
        public void PlayUntilLost() {
            GameSceneViewModel model = View.ViewModel;
            // The grid is tried from 4 tiles before its first row and column to 4 past its last,
            // so block origins outside the board are also tried.
            int side = model.Board.Rows + 8;
            // Index i maps to (i % side - 4, i / side - 4); with 10 rows side is 18 and index 19
            // gives (-3, -3).
            List<Point> cells = Enumerable.Range(0, side * side).Select(_i => new Point(_i % side - 4, _i / side - 4)).ToList();
            Func<Block, bool> fits = _b => cells.Any(_p => model.CanPlaceBlock(_b, _p));
            // Each try after the first turns the block a quarter in place, so Any stops with the
            // block left in the first rotation that fits, and that rotation is the one placed.
            Func<Block> fitting = () => model.AvailableBlocks.FirstOrDefault(_b => Enumerable.Range(0, 4).Any(_r => fits(_r == 0 ? _b : BlockUtils.RotateOnceCW(_b))));
            Block block = null;
            // The condition assigns block as a side effect; the loop body runs only when a fitting
            // block was found and the game is not yet over.
            while (AppHarness.RunUntil(() => model.IsGameOver() || (block = fitting()) != null) && !model.IsGameOver()) {
                // The first cell that takes the block in its current rotation, from the same cell
                // list used to find it.
                model.PlaceBlock(block, cells.First(_p => model.CanPlaceBlock(block, _p)));
            }
            Assert.True(model.IsGameOver(), "the game did not end");
        }

        public void Dispose() {
            // If both are null the equality holds, so the null check keeps Quit from running when
            // no game scene came up.
            if (Scenes.Instance.CurrentScene == View && View != null) {
                Quit();
            }
            GameSceneStandIn.Install(false);
            Storage.Delete();
            new StorageBasedStats().WriteAll(m_stats);
            foreach (KeyValuePair<string, bool> flag in m_flags) {
                Flags.SetFlagValue(flag.Key, flag.Value);
            }
        }
    }

    // The 6x6 board at the start, rows of the 10x10 grid; OuterBlock around it.
    private static string[] Board6(params string[] _inner) {
        // Rows 0, 1, 8 and 9 are outer, and each inner row has two outer tiles on each side;
        // Board6("12") makes row 2 "##12    ##".
        List<string> rows = new List<string> { "##########", "##########" };
        // Missing inner rows are filled with empty strings, so every call gives 6 inner rows.
        rows.AddRange(_inner.Concat(Enumerable.Repeat("", 6 - _inner.Length)).Select(_r => "##" + _r.PadRight(6) + "##"));
        rows.Add("##########");
        rows.Add("##########");
        return rows.ToArray();
    }

    private static int Colours(Block _block) {
        // Null slots in the block's grid are skipped; only coloured tiles count.
        return _block.Tiles.Count(_t => _t != null && ModelConsts.IsColor(_t.BaseType));
    }

    // Fills the usable area's second row with colour 1 and its fourth column with colour 2, all but the
    // tile where they cross, and places a single "1" there: both lines are full.
    private static void ClearRowAndColumn(Play _play) {
        Board board = _play.Game.Board;
        IList<BoardTile> usable = board.GetUsableTiles();
        // One row down and three columns right of the usable area's top-left; on the 6x6 board at
        // (2,2) that is row 3, column 5.
        int row = usable.Min(_t => _t.Y) + 1;
        int column = usable.Min(_t => _t.X) + 3;
        board.EmptyAll(true);
        // Only tiles on exactly one of the two lines are filled, which leaves the crossing empty.
        foreach (BoardTile tile in usable.Where(_t => (_t.Y == row) != (_t.X == column))) {
            board.ReplaceTile(tile.X, tile.Y, new Tile(tile.Y == row ? TileBaseType.Type1 : TileBaseType.Type2));
        }
        // The single tile fills the crossing and completes both lines: 6 + 6 - 1 = 11 tiles set
        // plus the one placed, so 12 tiles are removed.
        _play.Place(_play.Offer("1", "1")[0], column, row);
    }

    [Fact]
    public void StartGameGivesAnEmptyBoardOfTheConfiguredSizeAndBlocksThatFit() {
        using (Play play = new Play()) {
            Board board = play.Game.Board;
            // Board6() with no rows is the empty 6x6 board inside its outer frame.
            Assert.Equal(Board6(), play.Table);
            Assert.Equal(2, play.Game.AvailableBlocks.Count);
            Assert.All(play.Game.AvailableBlocks, _b => Assert.True(board.BlockFitsAnywhere(_b, true)));
            Assert.Equal(0, play.View.ViewModel.Score);
            Assert.False(play.Game.IsGameOver());
            // The scene was sent UpdateExtraLifeIndicator during start-up.
            Assert.Contains("UpdateExtraLifeIndicator", play.View.SceneEvents);
        }
    }

    [Fact]
    public void PlaceBlockPlacesAndScoresWhatFitsAndRefusesTheRest() {
        using (Play play = new Play()) {
            Block[] blocks = play.Offer("12", "3/3");
            // A two-tile block at (2,2) takes x = 2 and 3 of row 2; the score of 4 matches the
            // single tile in ClearLines, which scores 2.
            play.Place(blocks[0], 2, 2);
            Assert.Equal(Board6("12"), play.Table);
            Assert.Equal(4, play.View.ViewModel.Score);
            Assert.Equal(new[] { blocks[1] }, play.Game.AvailableBlocks);
            Assert.Equal(1, play.Game.Stats.BlocksPlaced);

            // on a taken tile, off the board, over the outer edge: refused, nothing changes
            foreach (Point pos in new[] { new Point(3, 2), new Point(-1, -1), new Point(7, 7), new Point(9, 0) }) {
                // At (7,7) the vertical block's lower tile lands in row 8, which is outer.
                play.Place(blocks[1], pos.x, pos.y);
            }
            Assert.Equal(4, play.View.Refused.Count);
            Assert.Equal(Board6("12"), play.Table);
            Assert.Equal(4, play.View.ViewModel.Score);
            Assert.Equal(new[] { blocks[1] }, play.Game.AvailableBlocks);
            Assert.Equal(1, play.Game.Stats.BlocksPlaced);
        }
    }

    [Fact]
    public void RotateBlockTurnsTheOfferedBlockAsTheRulesAllow() {
        using (Play play = new Play()) {
            // The test relies on the configured rules allowing rotation.
            Assert.True(play.Game.RuleParams.AllowBlockRotation);
            Block[] blocks = play.Offer("12", "3");
            // what BlockView does on a tap, then GameScene -> GameSceneViewModel.HandleBlockRotated
            BlockUtils.RotateOnceCW(blocks[0]);
            // The block is turned and the game is then told, as a tap does, so the rotation is
            // counted once.
            play.Game.OnBlockRotated(blocks[0]);
            Assert.Equal(new[] { "1", "2" }, RawBlockFactory.ToTable(blocks[0]));
            Assert.Equal(1, play.Game.Stats.BlockRotations);

            // upright it now fits a gap one tile wide
            play.SetBoard(Board6("3 34 4", "4 43 3"));
            // Board6 row "3 34 4" has gaps at x = 3 and x = 6; the upright block fills (3,2) and
            // (3,3), and neither row is full because of the gap at x = 6.
            play.Place(blocks[0], 3, 2);
            Assert.Empty(play.View.Refused);
            Assert.Equal(Board6("3134 4", "4243 3"), play.Table);
        }
    }

    [Fact]
    public void ClearLinesRemovesAFullRowAndColumnTogetherWithLineAndBonusScores() {
        using (Play play = new Play()) {
            ClearRowAndColumn(play);
            Assert.True(play.Game.Board.IsEmpty());
            // placed 2, lines 7302 (tiles, two lines, clusters, one single-colour line), cleared board 6480
            Assert.Equal(13784, play.View.ViewModel.Score);
            // The second and third score reports are the lines and the cleared board, as the index
            // and the ScoreText show: 2 + 7302 + 6480 = 13784.
            Assert.Equal(new[] { ScoreBonusType.MultipleLinesRemoved, ScoreBonusType.SameColorLinesRemoved }, play.View.Bonuses[1].Select(_b => _b.BonusType));
            Assert.Equal(new[] { 1980, 2160 }, play.View.Bonuses[1].Select(_b => _b.Score));
            Assert.Equal("+6480", play.View.Bonuses[2].Single().ScoreText);
            Assert.Equal(2, play.Game.Stats.LinesRemoved);
            Assert.Equal(12, play.Game.Stats.TilesRemoved);

            // a line with one gap stays
            play.SetBoard(Board6("12 121", "1"));
            // Column x = 2 now holds 1s in rows 2 to 4 but is not full, and row 2 still has its
            // gap at x = 4, so nothing is removed.
            play.Place(play.Offer("1", "1")[0], 2, 4);
            Assert.Equal(Board6("12 121", "1", "1"), play.Table);
            Assert.Equal(2, play.Game.Stats.LinesRemoved);

            // an emptied board keeps the largest clusters seen before
            Assert.Equal(3, play.Game.Stats.LargestClustersAtOnce.First().Size);
            ClearRowAndColumn(play);
            Assert.Equal(3, play.Game.Stats.LargestClustersAtOnce.First().Size);
        }
    }

    [Fact]
    public void PlacingTheLastOfferedBlockOffersANewBatch() {
        using (Play play = new Play()) {
            Block[] blocks = play.Offer("1", "2");
            int batches = play.View.Batches;
            play.Place(blocks[0], 2, 2);
            // One block is still offered, so no new batch yet.
            Assert.Equal(batches, play.View.Batches);
            play.Place(blocks[1], 4, 4);
            Assert.Equal(batches + 1, play.View.Batches);
            Assert.Equal(2, play.Game.AvailableBlocks.Count);
            Assert.DoesNotContain(blocks[1], play.Game.AvailableBlocks);
            Assert.True(play.Game.CanPlaceAnyAvailableBlock());
        }
    }

    [Fact]
    public void BoardGrowsAtTheProgressThresholds() {
        using (Play play = new Play()) {
            // Each clear removes two lines, so three clears bring Progress to 6.
            for (int i = 0; i < 3; i++) {
                ClearRowAndColumn(play);
            }
            Assert.Equal(6, play.Game.Progress);
            Assert.Equal(new GridRect(6, 6), play.Game.Board.GetUsableDimensions());
            ClearRowAndColumn(play);
            // The board grows at once after the fourth clear, and the next size is already
            // announced.
            Assert.Equal(new GridRect(6, 8), play.Game.Board.GetUsableDimensions());
            Assert.Equal(new GridRect(8, 8), play.View.ViewModel.UpcomingBoardSize);
            // The saved game holds the grown board, not the old one.
            Assert.Equal(new GridRect(6, 8), Play.Storage.Load().Board.GetUsableDimensions());
            for (int i = 0; i < 4; i++) {
                ClearRowAndColumn(play);
            }
            Assert.Equal(new GridRect(8, 8), play.Game.Board.GetUsableDimensions());
            // One BoardSizeChanged event for each growth: 6x6 to 6x8 and 6x8 to 8x8.
            Assert.True(AppHarness.RunUntil(() => play.View.Significant.Count(_e => _e == SignificantEvent.BoardSizeChanged) == 2));
        }
    }

    // Colours that never touch their own kind, with single-tile holes no two of them side by side.
    private static readonly string[] s_noDoubleFits = Board6(" 31 31", "3 23 2", "12 12 ", " 31 31", "3 23 2", "12 12 ");
    // An 11-tile cluster of colour 1, one tile short of a 4x3 rectangle.
    private static readonly string[] s_cluster11 = Board6("1111", "1111", "111");

    [Fact]
    public void GameEndsWhenNoOfferedBlockFitsOrAClusterGrowsPastTwelve() {
        using (Play play = new Play()) {
            // a block that fits only turned does not end the game, as the rules allow rotation
            play.SetBoard(s_noDoubleFits);
            // Emptying (2,4) next to the hole at (2,5) makes the only two-tile gap in the layout,
            // and it runs upright.
            play.Game.Board.ReplaceTile(2, 4, new Tile(TileBaseType.Empty));
            Block[] blocks = play.Offer("1", "11");
            // (7,7) is one of the layout's holes, so the single tile fits and "11" is left; it
            // fits only turned.
            play.Place(blocks[0], 7, 7);
            Assert.False(play.Game.IsGameOver());

            play.SetBoard(s_noDoubleFits);
            blocks = play.Offer("1", "11");
            // Without the added gap, "11" fits in no rotation once the single tile is used.
            play.Place(blocks[0], 2, 2);
            Assert.True(play.Game.IsGameOver());
            LoseConditions lost = play.View.ViewModel.GetLoseConditions();
            // The remaining unfitting block is reported as the reason.
            Assert.Equal(LoseReason.NoBlockFits, lost.Reason);
            Assert.Equal(new[] { blocks[1] }, lost.BlockConditions.Blocks);
            Assert.True(AppHarness.RunUntil(() => play.View.ResultsShown));
        }
        using (Play play = new Play()) {
            play.SetBoard(s_cluster11);
            Block[] blocks = play.Offer("1", "1");
            // (5,4) completes the 4x3 rectangle of 12 tiles, which the rule still allows.
            play.Place(blocks[0], 5, 4);
            Assert.False(play.Game.IsGameOver());
            Assert.Equal(12, play.Game.Board.GetLargestColorCluster().Count);
            // (6,2) touches (5,2), so the cluster grows to 13.
            play.Place(blocks[1], 6, 2);
            Assert.True(play.Game.IsGameOver());
            LoseConditions lost = play.View.ViewModel.GetLoseConditions();
            Assert.Equal(LoseReason.MaxClusterSize, lost.Reason);
            Assert.Equal(13, lost.ClusterConditions.Cluster.Count);
            Assert.True(AppHarness.RunUntil(() => play.View.ResultsShown));
        }
    }

    [Fact]
    public void ExtraLifeClearsTilesAndPlayGoesOnWithoutOneTheGameEnds() {
        // Owned before the game starts, so the first loss uses it instead of ending the game.
        ServicesByType.GetService<IPowerupStateProvider>().Add(PowerUpType.ExtraLife);
        using (Play play = new Play()) {
            play.SetBoard(s_cluster11);
            Block[] blocks = play.Offer("1", "1");
            play.Place(blocks[0], 5, 4);
            play.Place(blocks[1], 6, 2);
            Assert.True(play.Game.IsGameOver());
            Assert.True(AppHarness.RunUntil(() => !play.Game.IsGameOver()), "no extra life");
            Assert.Contains("ApplyExtraLife", play.View.SceneEvents);
            // 3 tiles of the cluster (1 over the limit, and 2) and a 2x4 or 4x2 block in the centre
            Assert.True(play.Game.Board.GetLargestColorCluster().Count <= 10);
            Assert.True(BoardUtils.GetTilesFromCenter(play.Game.Board, new GridRect(2, 2)).All(_t => _t.IsEmpty()));
            // After the extra life, each offered block has exactly two coloured tiles.
            Assert.All(play.Game.AvailableBlocks, _b => Assert.Equal(2, Colours(_b)));
            Assert.NotNull(Play.Storage.Load());

            play.SetBoard(s_cluster11);
            blocks = play.Offer("1", "1");
            play.Place(blocks[0], 5, 4);
            play.Place(blocks[1], 6, 2);
            Assert.True(AppHarness.RunUntil(() => play.View.ResultsShown));
            Assert.Contains("ApplyGameOver", play.View.SceneEvents);
            Assert.True(play.Game.IsGameOver());
        }
    }

    [Fact]
    public void BlockSwapReplacesTheOfferedBlocks() {
        using (Play play = new Play()) {
            Block[] blocks = play.Offer("1111", "111/1");
            int batches = play.View.Batches;
            // A swap counts as a new batch.
            play.Game.ApplyBlockSwap();
            Assert.Equal(batches + 1, play.View.Batches);
            Assert.Equal(2, play.Game.AvailableBlocks.Count);
            Assert.Empty(play.Game.AvailableBlocks.Intersect(blocks));
            Assert.All(play.Game.AvailableBlocks, _b => Assert.InRange(Colours(_b), 1, 2));

            // the swap button does nothing once the game is lost
            play.SetBoard(s_noDoubleFits);
            blocks = play.Offer("1", "11");
            play.Place(blocks[0], 2, 2);
            // The click goes to the scene's dispatcher, as the swap button would send it.
            play.View.DispatchEvent(new SwapBlocksButtonClickedEvent());
            Assert.Equal(new[] { blocks[1] }, play.Game.AvailableBlocks);
        }
    }

    [Fact]
    public void ResultsHoldScoreAndCoinsTheBestScoreRisesAndAllTimeStatsGrowOnce() {
        U13BrimenexHelper backend = U13BrimenexHelper.Instance;
        AppHarness.StartUp();
        // The backend's best score is kept so the finally block can restore it.
        int best = backend.GetBestScore();
        // Set to 0, so this test's score is certain to be a new best.
        backend.UpdateMetric(Brimenex.GameMetrics.MetricModifyAction.REPLACE, "best_score", "0");
        try {
            // The change is awaited, since the backend may not apply it at once.
            Assert.True(AppHarness.RunUntil(() => backend.GetBestScore() == 0));
            using (Play play = new Play()) {
                int coins = backend.GetPlayerCoins();
                IReadOnlyAppStats before = new StorageBasedStats().ReadAll();
                // Log text from here on is checked for the leaderboard submission.
                int mark = AppHarness.Log.Mark;
                ClearRowAndColumn(play);
                play.SetBoard(s_noDoubleFits);
                play.Place(play.Offer("1", "11")[0], 2, 2);
                Assert.True(AppHarness.RunUntil(() => play.View.ResultsShown));

                GameResults results = play.View.ViewModel.GetResults();
                // The 13784 of ClearRowAndColumn plus 2 for the single tile that ends the game.
                Assert.Equal(13786, results.Score);
                int earned = new CoinCalculator(Brimenex.Core.Luminus.Instance.RuntimeEnvMgr).CalculateEarnedTokens(results);
                Assert.Equal(12 + 2, earned);
                Assert.True(AppHarness.RunUntil(() => backend.GetPlayerCoins() == coins + earned), "coins");
                // a new best score: the leaderboard gets it
                Assert.Equal(13786, backend.GetBestScore());
                Assert.Contains("score 13786 submitted to leaderboard_high_score", AppHarness.Log.Since(mark));
                IReadOnlyAppStats after = new StorageBasedStats().ReadAll();
                // Deltas of the stored all-time stats: one game, two blocks placed, two lines and
                // 12 tiles removed.
                Assert.Equal(new[] { 1, 2, 2, 12 }, new[] { after.GamesPlayed - before.GamesPlayed, after.BlocksPlaced - before.BlocksPlaced,
                    after.LinesRemoved - before.LinesRemoved, after.TilesRemoved - before.TilesRemoved });

                // the results panel's replay (with an extra life owned, so none is offered): the game is not
                // counted again; a lower score keeps the best and is not sent
                ServicesByType.GetService<IPowerupStateProvider>().Add(PowerUpType.ExtraLife);
                PanelMgr.Instance.notify(new ReplayGameEvent(false));
                Assert.True(AppHarness.RunUntil(() => play.View.Significant.Contains(SignificantEvent.GameStarted)));
                // Replaying does not add this game's blocks to the stats a second time.
                Assert.Equal(after.BlocksPlaced, new StorageBasedStats().BlocksPlaced);
                mark = AppHarness.Log.Mark;
                // The first loss uses the extra life and play goes on; the second ends the game.
                for (int i = 0; i < 2; i++) {
                    play.SetBoard(s_noDoubleFits);
                    play.Place(play.Offer("1", "11")[0], 2, 2);
                    // Either the extra life brought the game back or the results came up.
                    Assert.True(AppHarness.RunUntil(() => !play.Game.IsGameOver() || play.View.ResultsShown));
                }
                // The replayed game's 2 points still earn coins.
                Assert.True(AppHarness.RunUntil(() => backend.GetPlayerCoins() == coins + earned + 2), "coins");
                Assert.Equal(13786, backend.GetBestScore());
                Assert.DoesNotContain("submitted to leaderboard_high_score", AppHarness.Log.Since(mark));
            }
        } finally {
            // REPLACE_GT is used to restore the old best, unlike the REPLACE that set it to 0.
            backend.UpdateMetric(Brimenex.GameMetrics.MetricModifyAction.REPLACE_GT, "best_score", best.ToString());
        }
    }

    [Fact]
    public void ReplayStartsANewSessionAndQuitAsksForTheMainMenu() {
        using (Play play = new Play()) {
            GameSceneViewModel first = play.View.ViewModel;
            play.Place(play.Offer("1", "1")[0], 2, 2);
            Assert.NotNull(Play.Storage.Load());
            // Counted so the check below can show that replay reloaded no scene.
            int scenes = AppHarness.LoadedScenes.Count;

            // the pause panel's replay abandons the game and its savegame; the scene restarts in place
            PanelMgr.Instance.notify(new ReplayGameEvent(true));
            Assert.True(AppHarness.RunUntil(() => play.View.Significant.Contains(SignificantEvent.GameStarted)));
            Assert.NotSame(first, play.View.ViewModel);
            Assert.Contains("ReplayGame", play.View.SceneEvents);
            // The replay restarted the scene in place; no scene was loaded.
            Assert.Equal(scenes, AppHarness.LoadedScenes.Count);
            Assert.Equal(Board6(), play.Table);
            Assert.Equal(0, play.View.ViewModel.Score);
            Assert.Null(Play.Storage.Load());

            // quit: the session completes and the main menu is asked for; the game stays stored
            play.Place(play.Offer("1", "1")[0], 2, 2);
            play.Quit();
            // After Quit the scene manager has no current scene.
            Assert.Null(Scenes.Instance.CurrentScene);
            Assert.NotNull(Play.Storage.Load());
        }
    }

    [Fact]
    public void MovesAreSavedAndResumedAndALostGamesSavegameIsDeleted() {
        using (Play play = new Play()) {
            // Board6 row 0 puts a 1 at (2,2), and the sixth row's last column puts a 2 at (7,7).
            play.SetBoard(Board6("1", "", "", "", "", "     2"));
            Block[] blocks = play.Offer("34", "1/1");
            // "34" at (4,4) fills (4,4) and (5,4), which is why the resumed board shows "  34" in
            // its third inner row.
            play.Place(blocks[0], 4, 4);
            ISavegame saved = Play.Storage.Load();
            Assert.Equal(play.Table, BoardUtils.ToTable(saved.Board));
            Assert.Equal(new[] { "1", "1" }, RawBlockFactory.ToTable(saved.AvailableBlocks.Single()));
            Assert.Equal(4, saved.Score);

            play.Quit();
            // m_gamesPlayed is 0, so Start waits for GameStarted and no extra life is offered; the
            // game resumes from the savegame.
            play.Start();
            Assert.Equal(Board6("1", "", "  34", "", "", "     2"), play.Table);
            Assert.Equal(new[] { "1", "1" }, RawBlockFactory.ToTable(play.Game.AvailableBlocks.Single()));
            Assert.Equal(4, play.View.ViewModel.Score);
            Assert.Equal(1, play.Game.Stats.BlocksPlaced);

            play.SetBoard(s_noDoubleFits);
            play.Place(play.Offer("1", "11")[0], 2, 2);
            // The savegame is gone as soon as the game is lost, before the results are shown.
            Assert.Null(Play.Storage.Load());
            Assert.True(AppHarness.RunUntil(() => play.View.ResultsShown));
        }
    }

    // What a tutorial panel does when the player closes it: the callbacks TutorialFactory hands it.
    private static void CloseTutorialPanel(TutorialMgr _tutorial, string _section) {
        // The closed callback is called before the destroyed one, each with the section's name.
        foreach (string callback in new[] { "HandleTutorialPanelClosed", "HandleTutorialPanelDestroyed" }) {
            Private.Call(_tutorial, callback, _section);
        }
    }

    [Fact]
    public void FirstGameIsTheTutorialsBoardAndBlocksAndItsSectionsAdvance() {
        TutorialMgr tutorial = ServicesByType.GetService<TutorialMgr>();
        List<string> sections = new List<string>();
        // Events whose type is not TutorialSectionStartedEvent are cast to
        // TutorialSectionCompletedEvent, so the listener expects only these two kinds.
        EventReceiver listener = new EventReceiver(_ev => sections.Add(_ev.type + ":" + (_ev is TutorialSectionStartedEvent
            ? ((TutorialSectionStartedEvent)_ev).SectionID : ((TutorialSectionCompletedEvent)_ev).SectionID)));
        tutorial.AddListener(listener);
        try {
            using (Play play = new Play(true)) {
                // The tutorial game starts from the tutorial's fixed board, not from an empty 6x6
                // one.
                Assert.Equal(BoardUtils.ToTable(tutorial.CreateInitialState().Board), play.Table);
                Block[] blocks = play.Game.AvailableBlocks.ToArray();
                Assert.All(blocks, _b => Assert.Equal(new[] { " 3", "34" }, RawBlockFactory.ToTable(_b)));

                // the game starts the purpose section; closing its panel completes it
                Assert.True(AppHarness.RunUntil(() => sections.Contains("TutorialSectionStarted:purpose")));
                CloseTutorialPanel(tutorial, "purpose");
                // a rotation completes the rotation section, the first placement starts the next one
                BlockUtils.RotateOnceCW(blocks[0]);
                play.Game.OnBlockRotated(blocks[0]);
                play.Place(blocks[0], 2, 2);
                // Both rotation and placement must happen before dragSecondBlock starts, which the
                // event list below confirms in order.
                Assert.True(AppHarness.RunUntil(() => sections.Contains("TutorialSectionStarted:dragSecondBlock")));
                CloseTutorialPanel(tutorial, "dragSecondBlock");
                Assert.Equal(new[] { "TutorialSectionStarted:purpose", "TutorialSectionCompleted:purpose", "TutorialSectionCompleted:blockRotation",
                    "TutorialSectionStarted:dragSecondBlock", "TutorialSectionCompleted:dragSecondBlock" }, sections);
                Assert.True(tutorial.IsSectionComplete("blockRotation"));

                // the fixed blocks go on in the next batch; nothing is saved during the tutorial
                play.Place(blocks[1], 5, 2);
                // The batch after the first two blocks is also fixed, not random.
                Assert.Equal(new[] { "3 2" }, RawBlockFactory.ToTable(play.Game.AvailableBlocks[0]));
                Assert.Equal(new[] { "31" }, RawBlockFactory.ToTable(play.Game.AvailableBlocks[1]));
                Assert.Null(Play.Storage.Load());
            }
        } finally {
            tutorial.RemoveListener(listener);
        }
    }

    [Fact]
    public void CheatsChangeTheBoardAndBlocksAsTheirNamesSay() {
        // Remembered so cheats are switched back off only if they were off before.
        bool enabled = Developer.CheatsAreEnabled;
        Developer.EnableCheats();
        try {
            using (Play play = new Play()) {
                GameSceneViewModel model = play.View.ViewModel;
                Board board = play.Game.Board;
                Cheats.ApplyCheat(CheatMethod.FillBoard, model);
                Assert.Equal(18, board.Tiles.Count(_t => ModelConsts.IsColor(_t.BaseType)));
                Cheats.ApplyCheat(CheatMethod.EmptyBoard, model);
                Assert.True(board.IsEmpty());
                play.SetBoard(s_cluster11);
                Cheats.ApplyCheat(CheatMethod.BreakLargestCluster, model);
                // On the 11-tile cluster of colour 1, the cheat leaves 5 tiles of that colour.
                Assert.Equal(5, board.Tiles.Count(_t => _t.BaseType == TileBaseType.Type1));

                Block[] blocks = play.Game.AvailableBlocks.ToArray();
                Cheats.ApplyCheat(CheatMethod.GenerateNewBlocks, model);
                Assert.Empty(play.Game.AvailableBlocks.Intersect(blocks));
                Cheats.ApplyCheat(CheatMethod.GenerateLargeBlocks, model);
                // Math.Min caps the first block's count at 6, so the assertion needs the first
                // block to have at least 6 coloured tiles and the second exactly 2.
                Assert.Equal(new[] { 6, 2 }, play.Game.AvailableBlocks.Select(_b => Math.Min(6, Colours(_b))));
                Cheats.ApplyCheat(CheatMethod.GenerateSingleColorBlocks, model);
                Assert.All(play.Game.AvailableBlocks, _b => Assert.Single(_b.Tiles.Where(_t => _t != null).Select(_t => _t.BaseType).Distinct()));
                Assert.Equal(4, play.View.Batches);

                Cheats.ApplyCheat(CheatMethod.IncreaseRemovedLines, model);
                Cheats.ApplyCheat(CheatMethod.IncreaseRemovedLines, model, 2);
                Assert.Equal(6, play.Game.Progress);
            }
        } finally {
            // Cheats enabled before the test stay enabled.
            if (!enabled) {
                Developer.DisableCheats();
            }
        }
    }

    [Fact]
    public void BoardFindsEveryClusterAndTileOnBoardsOfAnyShape() {
        // clusters whose positions add up alike are still told apart ("111" and "2")
        Board square = BoardUtils.FromTable("1112", "    ", "    ", "    ");
        // Empty tiles are a cluster too: 16 - 3 - 1 = 12 empty tiles on the 4x4 board.
        Assert.Equal(new[] { 3, 1, 12 }, square.GetAllClusters().Select(_c => _c.Count));
        // a board wider than high: clusters, and tile indexes row by row
        Board wide = BoardUtils.FromTable("112", "1  ");
        // (0,0), (1,0) and (0,1) hold colour 1 and touch.
        Assert.Equal(3, wide.GetClusterAt(0, 0).Count);
        Assert.Equal(new[] { 3, 1, 2 }, wide.GetAllClusters().Select(_c => _c.Count));
        // Indexes run row by row over a width of 3: index 4 is 4 % 3 = 1, 4 / 3 = 1, so (1,1), and
        // (2,1) is 1 * 3 + 2 = 5.
        Assert.Equal(new Point(1, 1), wide.GetGridPosByIndex(4));
        Assert.Equal(5, wide.GetIndexByGridPos(new Point(2, 1)));
    }

    [Fact]
    public void SavegameKeepsEveryTileTypeAndADamagedOneIsNotLoaded() {
        AppHarness.StartUp();
        try {
            Board board = BoardUtils.FromTable("#  ", " 12", "  4");
            board.ReplaceTile(0, 2, new Tile(TileBaseType.InnerBlock));
            // A Savegame is built and stored directly; no game runs in this test.
            Play.Storage.Save(new Savegame { Board = board, AvailableBlocks = new List<Block> { RawBlockFactory.FromTable("34") },
                Stats = new EventAwareGameStats(), Score = 7 });
            ISavegame loaded = Play.Storage.Load();
            Assert.Equal(BoardUtils.ToTable(board), BoardUtils.ToTable(loaded.Board));
            Assert.Equal(TileBaseType.InnerBlock, loaded.Board.GetTile(0, 2).BaseType);
            Assert.Equal(7, loaded.Score);

            // The stored file is overwritten with cut-short text; Load then gives null instead of
            // throwing.
            System.IO.File.WriteAllText(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "standard.sav"), "score\n7\nboard");
            Assert.Null(Play.Storage.Load());
        } finally {
            Play.Storage.Delete();
        }
    }
}
