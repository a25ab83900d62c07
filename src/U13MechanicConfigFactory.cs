/*
 * Assembles the parts of one game mode around a single progress manager. It restores progress from
 * a savegame, then builds a board manager, a block factory and a color factory that each switch
 * their setup as progress passes thresholds from one shared table of steps. The same
 * GameProgressMgr reference goes to every evolving part, so they all read one progress value. The
 * other getters return fixed rules, lose conditions, scoring and view helpers. The constructor
 * must finish before any getter runs, since the factories and the board manager depend on the
 * progress manager it sets up.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class U13MechanicConfigFactory : IConfigFactory
{
    /// <summary>
    /// Holds optional custom block and color factories with their use counts; a null factory here
    /// means the evolving one is used on its own.
    /// </summary>
    private CustomBlocksConfig m_customBlocksConfig;
    /// <summary>
    /// Shared by the board manager and every evolving factory built here, so all of them advance
    /// from the same progress count.
    /// </summary>
    private GameProgressMgr m_progressMgr;
    private IBoardProgressManager m_boardManager;

    /// <summary>
    /// Thresholds read by index through GetProgressStep, in ascending order. The tables below use
    /// them directly or with small offsets, so changing one value moves every stage keyed on that
    /// index. Valid indices are 0 to 9.
    /// </summary>
    private IList<int> m_progressSteps = new List<int>()
    {
        8, 16, 55, 75, 95, 115, 123, 135, 145, 170
    };
    
    /// <summary>
    /// Progress and stats are restored before the board manager is created, so it receives a
    /// progress manager that already holds the saved values.
    /// </summary>
    public U13MechanicConfigFactory(CustomBlocksConfig _customBlocksConfig, ISavegame _savegame)
    {
        m_customBlocksConfig = _customBlocksConfig;

        // Progress grows by the number of lines in each LineRemoved event. The payload must be an
        // IList<LineInfo>, because a failed as cast gives null and reading Count then throws.
        m_progressMgr = new GameProgressMgr()
            .AddStepRule(SignificantEvent.LineRemoved, (info) => (info as IList<LineInfo>).Count);
        // A null savegame starts from fresh progress; stats are restored only when present, and
        // always after progress.
        if (_savegame != null)
        {
            m_progressMgr.ResetProgress(_savegame.Progress);
            if (_savegame.Stats != null)
            {
                m_progressMgr.ResetStats(_savegame.Stats);
            }
        }
        
        // Board sizes keyed by thresholds, starting from (6, 6) with (10, 10) as the second rect.
        // Traced through the table: 8 maps to (6, 8), 16 to (8, 8), 55 to (10, 8), 75 to (10, 10),
        // 135 to (8, 10), 145 to (8, 8) and 170 to (10, 10). Indices 4 to 6 have no board entry.
        // Indexer initializers overwrite a repeated key instead of throwing, so two indices with
        // equal steps would keep only the later size.
        m_boardManager = new EvolvingBoardProgressManager(new GridRect(6, 6), new GridRect(10, 10), new Dictionary<int, GridRect>()
        {
            [GetProgressStep(0)] = new GridRect(6, 8),
            [GetProgressStep(1)] = new GridRect(8, 8),
            [GetProgressStep(2)] = new GridRect(10, 8),
            [GetProgressStep(3)] = new GridRect(10, 10),
            [GetProgressStep(7)] = new GridRect(8, 10),
            
            [GetProgressStep(8)] = new GridRect(8, 8),
            [GetProgressStep(9)] = new GridRect(10, 10),
        }, m_progressMgr);
    }
    
    /// <summary>
    /// Returns the same reference the board manager and the evolving factories were given.
    /// </summary>
    public GameProgressMgr GetProgressMgr()
    {
        return m_progressMgr;
    }

    public IGameRuleParams GetRuleParams()
    {
        return new GameRuleParams(
            true,
            2,
            true);
    }

    public IBoardProgressManager GetBoardProgressManager()
    {
        return m_boardManager;
    }

    public IGameEventHandler GetEventHandler(Game _game)
    {
        // A new handler is built for each game passed in, and this factory keeps no reference to
        // it.
        return new LineBasedGameEventHandler(_game, false, MaxClusterSizeCalculationPolicy.CalculateBeforeLinesAreRemoved);
    }

    /// <summary>
    /// Each call delegates to the board manager, so the initial board follows its rules rather than
    /// a size fixed here.
    /// </summary>
    public Board GetBoard()
    {
        return m_boardManager.CreateInitialBoard();
    }

    /// <summary>
    /// Without a custom block factory, the evolving factory is returned alone. Otherwise the custom
    /// factory is added first with TotalCustomBlocks as its count, and the evolving factory after
    /// it. Each call builds a new evolving factory, and every one of them reads the shared progress
    /// manager.
    /// </summary>
    public IBlockFactory GetBlockFactory()
    {
        if (m_customBlocksConfig.BlockFactory == null)
        {
            return GetEvolvingBlockFactory();
        }
        
        return new LimitedUseBlockFactory()
            .Add(m_customBlocksConfig.BlockFactory, m_customBlocksConfig.TotalCustomBlocks)
            .Add(GetEvolvingBlockFactory());
    }

    /// <summary>
    /// Same layout as GetBlockFactory: the custom color factory is added with TotalCustomColors
    /// ahead of a freshly built evolving color factory.
    /// </summary>
    public IColorFactory GetColorFactory()
    {
        if (m_customBlocksConfig.ColorFactory == null)
        {
            return GetEvolvingColorFactory();
        }
        
        return new LimitedUseColorFactory()
            .Add(m_customBlocksConfig.ColorFactory, m_customBlocksConfig.TotalCustomColors)
            .Add(GetEvolvingColorFactory());
    }

    public IScoreCalculator GetScoreCalculator()
    {
        return new ScoreCalculator();
    }

    /// <summary>
    /// Checkers run in the order given, so when blocks no longer fit and a colored cluster also
    /// exceeds MAX_CLUSTER_SIZE, the blocks-don't-fit result is reported.
    /// </summary>
    public ILoseConditionChecker GetLoseCondition()
    {
        return new ORLoseConditionChecker(
            new BlocksDontFitLoseConditionChecker(true),
            new ClusterLimitOverrunLoseConditionChecker(ModelConsts.MAX_CLUSTER_SIZE)
        );
    }
    
    public IBoardViewUpdater GetBoardViewUpdater(Transform _root)
    {
        // The pattern comes from GetBoardPattern, so changing it there changes every view updater
        // built here.
        return new U13BoardViewUpdater(_root, GetBoardPattern());
    }
    
    public IBlockViewHandler GetBlockViewHandler()
    {
        return new AnimatedBlockViewHandler();
    }
    
    private IBoardPattern GetBoardPattern()
    {
        return new CheckerBoardPattern();
    }

    /// <summary>
    /// Shape weights for the earliest stage. Each call returns a new factory, so the AddOdds and
    /// RemoveOdds chains in the later stages change only their own copy and never this starting
    /// table.
    /// </summary>
    private WeightedRandomBlockFactory InitialFactory()
    {
        return new WeightedRandomBlockFactory()
            .AddOdds(BlockShape.Single, 5f)
            .AddOdds(BlockShape.Double, 10f)
            .AddOdds(BlockShape.Triple, 2f)
            .AddOdds(BlockShape.DualSpaced, 10f)
            .AddOdds(BlockShape.DualDoubleSpaced, 5f)
            .AddOdds(BlockShape.PiShort, 5f)
            .AddOdds(BlockShape.Diagonal, 5f)
            .AddOdds(BlockShape.TrailingDiagonal, 6f)
            .AddOdds(BlockShape.TrailingDiagonalInv, 6f)
            .AddOdds(BlockShape.Angle, 4f)
            .AddOdds(BlockShape.Corner, 4f)
            .AddOdds(BlockShape.Quad, 1f)
            .AddOdds(BlockShape.ThickAndThinDots, 2f);
    }
    
    /// <summary>
    /// Maps a stage index to its threshold; an index outside 0 to 9 throws
    /// ArgumentOutOfRangeException from the list indexer.
    /// </summary>
    private int GetProgressStep(int _index)
    {
        return m_progressSteps[_index];
    }
    
    /// <summary>
    /// Block stages keyed by threshold, starting from InitialFactory(). Traced keys: index 0 minus
    /// 2 gives 6, index 1 plus 1 gives 17, index 2 plus 5 gives 60, index 3 plus 5 gives 80, then
    /// 95, 115, 123, 135, 145 and 170 unchanged, so all ten keys differ. Because of these offsets
    /// some block stages change apart from the board changes; for example the board reaches (10, 8)
    /// at 55, but the block stage changes at 60.
    /// </summary>
    private IBlockFactory GetEvolvingBlockFactory()
    {
        // Stages up to 95 extend InitialFactory(), and the ones at 60 and 80 drop PiShort after
        // their additions. Stages from 115 start from an empty WeightedRandomBlockFactory, so
        // their shape sets replace the starting table instead of extending it. The 115 stage holds
        // only Single, Double, Triple, DualSpaced and DualDoubleSpaced, and the 135 and 145 stages
        // have identical tables.
        var factory = new EvolvingBlockFactory(m_progressMgr, InitialFactory(),
            new Dictionary<int, IBlockFactory>()
            {
                
                [GetProgressStep(0) - 2] = InitialFactory()
                    .AddOdds(BlockShape.Triple, 10f)
                    .AddOdds(BlockShape.DiagonalSpaced, 1)
                    .AddOdds(BlockShape.DiagonalSpacedInv, 1)
                    .AddOdds(BlockShape.ThickAndThinDots, 10)
                    .AddOdds(BlockShape.Corner, 6),
                    
                [GetProgressStep(1) + 1] = InitialFactory()
                    .AddOdds(BlockShape.Triple, 12f)
                    .AddOdds(BlockShape.CrossEmpty, 10f)
                    .AddOdds(BlockShape.Rect, 15)
                    .AddOdds(BlockShape.DualSpaced, 12f)
                    .AddOdds(BlockShape.DualDoubleSpaced, 12f)
                    .AddOdds(BlockShape.PiShort, 7f)
                    .AddOdds(BlockShape.Double, 9f)
                    .AddOdds(BlockShape.X, 6f)
                    .AddOdds(BlockShape.DiagonalSpaced, 7)
                    .AddOdds(BlockShape.DiagonalSpacedInv, 7)
                    .AddOdds(BlockShape.SquarePoints, 8f)
                    .AddOdds(BlockShape.DiagonalTriple, 10)
                    .AddOdds(BlockShape.DiagonalDualSpaced, 10)
                    .AddOdds(BlockShape.TrianglePoints, 6f)
                    .AddOdds(BlockShape.OrthoTrianglePoints, 6f)
                    .AddOdds(BlockShape.ParallelLines, 8)
                    .AddOdds(BlockShape.Corner, 8f)
                    .AddOdds(BlockShape.ThickAndThinDots, 6),
                    
                    
                [GetProgressStep(2) + 5] = InitialFactory()
                    .AddOdds(BlockShape.Triple, 6f)
                    .AddOdds(BlockShape.Square, 9f)
                    .AddOdds(BlockShape.CrossEmpty, 5f)
                    .AddOdds(BlockShape.DualSpaced, 5f)
                    .AddOdds(BlockShape.DualDoubleSpaced, 5f)
                    .AddOdds(BlockShape.Single, 3f)
                    .AddOdds(BlockShape.DiagonalTriple, 10)
                    .AddOdds(BlockShape.GammaGapped, 3f)
                    .AddOdds(BlockShape.GammaGappedInv, 3f)
                    .AddOdds(BlockShape.Quad, 3f)
                    .AddOdds(BlockShape.ThickAndThinDots, 4f)
                    .AddOdds(BlockShape.ThickAndThinLines, 8f)

                    .RemoveOdds(BlockShape.PiShort),
                
                [GetProgressStep(3) + 5] = InitialFactory()
                    .AddOdds(BlockShape.Triple, 10f)
                    .AddOdds(BlockShape.CrossEmpty, 5f)
                    .AddOdds(BlockShape.DualSpaced, 5f)
                    .AddOdds(BlockShape.DualDoubleSpaced, 5f)
                    .AddOdds(BlockShape.Single, 3f)
                    .AddOdds(BlockShape.DiagonalTriple, 10)
                    .AddOdds(BlockShape.HalfCircle, 10)
                    .AddOdds(BlockShape.Rect, 10)
                    .AddOdds(BlockShape.SquareBigGapped, 2f)
                    .AddOdds(BlockShape.TauGapped, 12f)
                    .AddOdds(BlockShape.Pi, 5f)
                    .AddOdds(BlockShape.I, 3f)
                    .AddOdds(BlockShape.X, 6f)
                    .AddOdds(BlockShape.XWing, 5f)
                    .AddOdds(BlockShape.Quad, 7f)
                    .AddOdds(BlockShape.SquarePoints, 10f)
                    .AddOdds(BlockShape.DiagonalTriple, 12)
                    .AddOdds(BlockShape.DiagonalDualSpaced, 10)
                    .AddOdds(BlockShape.TrianglePoints, 5)
                    .AddOdds(BlockShape.OrthoTrianglePoints, 5)
                    .AddOdds(BlockShape.ParallelLines, 8)
                    .AddOdds(BlockShape.ParallelLinesLong, 8)
                    .AddOdds(BlockShape.Corner, 6f)
                    
                    .RemoveOdds(BlockShape.PiShort),
                    
                [GetProgressStep(4)] = InitialFactory()
                    .AddOdds(BlockShape.Single, 10f)
                    .AddOdds(BlockShape.Triple, 10f)
                    .AddOdds(BlockShape.Cross, 15f)
                    .AddOdds(BlockShape.CrossEmpty, 5f)
                    .AddOdds(BlockShape.DualSpaced, 5f)
                    .AddOdds(BlockShape.DualDoubleSpaced, 5f)
                    .AddOdds(BlockShape.Single, 3f)
                    .AddOdds(BlockShape.PiShort, 10f)
                    .AddOdds(BlockShape.DiagonalTriple, 10)
                    .AddOdds(BlockShape.DiagonalSpaced, 2f)
                    .AddOdds(BlockShape.DiagonalSpacedInv, 2f)
                    .AddOdds(BlockShape.Quad, 4f)
                    .AddOdds(BlockShape.Square, 15f)
                    .AddOdds(BlockShape.HalfCircle, 10)
                    .AddOdds(BlockShape.Rect, 10)
                    .AddOdds(BlockShape.SquarePoints, 10f)
                    .AddOdds(BlockShape.ParallelLines, 8),
                    
                [GetProgressStep(5)] = new WeightedRandomBlockFactory()
                    .AddOdds(BlockShape.Single, 20f)
                    .AddOdds(BlockShape.Double, 10f)
                    .AddOdds(BlockShape.Triple, 10f)
                    .AddOdds(BlockShape.DualSpaced, 8f)
                    .AddOdds(BlockShape.DualDoubleSpaced, 5f),
                    
                [GetProgressStep(6)] = new WeightedRandomBlockFactory()
                    .AddOdds(BlockShape.Single, 5f)
                    .AddOdds(BlockShape.Double, 6f)
                    .AddOdds(BlockShape.Triple, 10f)
                    .AddOdds(BlockShape.DualSpaced, 8f)
                    .AddOdds(BlockShape.DualDoubleSpaced, 5f)
                    .AddOdds(BlockShape.Diagonal, 5f)
                    .AddOdds(BlockShape.TrailingDiagonal, 6f)
                    .AddOdds(BlockShape.TrailingDiagonalInv, 6f)
                    .AddOdds(BlockShape.Angle, 4f)
                    .AddOdds(BlockShape.Corner, 4f)
                    .AddOdds(BlockShape.Quad, 8f)
                    .AddOdds(BlockShape.DoubleTurn, 3f)
                    .AddOdds(BlockShape.DoubleTurnInv, 3f)
                    .AddOdds(BlockShape.PiShort, 10)
                    .AddOdds(BlockShape.DiagonalTriple, 6)
                    .AddOdds(BlockShape.Rect, 10)
                    .AddOdds(BlockShape.ParallelLines, 10)
                    .AddOdds(BlockShape.CornerBigShort, 6)
                    .AddOdds(BlockShape.TauShort, 6)
                    .AddOdds(BlockShape.IShort, 6)
                    .AddOdds(BlockShape.PiShortWide, 6)
                    .AddOdds(BlockShape.CornerBig, 6),
                    
                [GetProgressStep(7)] = new WeightedRandomBlockFactory()
                    .AddOdds(BlockShape.Single, 5f)
                    .AddOdds(BlockShape.Double, 6f)
                    .AddOdds(BlockShape.Triple, 10f)
                    .AddOdds(BlockShape.DualSpaced, 8f)
                    .AddOdds(BlockShape.DualDoubleSpaced, 5f)
                    .AddOdds(BlockShape.Diagonal, 5f)
                    .AddOdds(BlockShape.TrailingDiagonal, 6f)
                    .AddOdds(BlockShape.TrailingDiagonalInv, 6f)
                    .AddOdds(BlockShape.Angle, 4f)
                    .AddOdds(BlockShape.Corner, 4f)
                    .AddOdds(BlockShape.Quad, 5f)
                    .AddOdds(BlockShape.DoubleTurn, 2f)
                    .AddOdds(BlockShape.DoubleTurnInv, 2f)
                    .AddOdds(BlockShape.PiShort, 8)
                    .AddOdds(BlockShape.DiagonalTriple, 2)
                    .AddOdds(BlockShape.Rect, 4)
                    .AddOdds(BlockShape.ParallelLines, 3)
                    .AddOdds(BlockShape.TauShort, 4),
                    
                [GetProgressStep(8)] = new WeightedRandomBlockFactory()
                    .AddOdds(BlockShape.Single, 5f)
                    .AddOdds(BlockShape.Double, 6f)
                    .AddOdds(BlockShape.Triple, 10f)
                    .AddOdds(BlockShape.DualSpaced, 8f)
                    .AddOdds(BlockShape.DualDoubleSpaced, 5f)
                    .AddOdds(BlockShape.Diagonal, 5f)
                    .AddOdds(BlockShape.TrailingDiagonal, 6f)
                    .AddOdds(BlockShape.TrailingDiagonalInv, 6f)
                    .AddOdds(BlockShape.Angle, 4f)
                    .AddOdds(BlockShape.Corner, 4f)
                    .AddOdds(BlockShape.Quad, 5f)
                    .AddOdds(BlockShape.DoubleTurn, 2f)
                    .AddOdds(BlockShape.DoubleTurnInv, 2f)
                    .AddOdds(BlockShape.PiShort, 8)
                    .AddOdds(BlockShape.DiagonalTriple, 2)
                    .AddOdds(BlockShape.Rect, 4)
                    .AddOdds(BlockShape.ParallelLines, 3)
                    .AddOdds(BlockShape.TauShort, 4),
                    
                    
                [GetProgressStep(9)] = new WeightedRandomBlockFactory()
                    .AddOdds(BlockShape.Single, 5f)
                    .AddOdds(BlockShape.Double, 6f)
                    .AddOdds(BlockShape.Triple, 10f)
                    .AddOdds(BlockShape.DualSpaced, 8f)
                    .AddOdds(BlockShape.DualDoubleSpaced, 5f)
                    .AddOdds(BlockShape.Diagonal, 5f)
                    .AddOdds(BlockShape.TrailingDiagonal, 6f)
                    .AddOdds(BlockShape.TrailingDiagonalInv, 6f)
                    .AddOdds(BlockShape.Angle, 8f)
                    .AddOdds(BlockShape.Corner, 8f)
                    .AddOdds(BlockShape.Quad, 8f)
                    .AddOdds(BlockShape.DoubleTurn, 4f)
                    .AddOdds(BlockShape.DoubleTurnInv, 4f)
                    .AddOdds(BlockShape.PiShort, 6)
                    .AddOdds(BlockShape.DiagonalTriple, 8)
                    .AddOdds(BlockShape.Square, 8)
                    .AddOdds(BlockShape.Rect, 6)
                    .AddOdds(BlockShape.ParallelLines, 6)
                    .AddOdds(BlockShape.TauShort, 8)
                    .AddOdds(BlockShape.DiagonalSpaced, 4)
                    .AddOdds(BlockShape.DiagonalSpacedInv, 4)
                    .AddOdds(BlockShape.HalfCircle, 6)
                    .AddOdds(BlockShape.SquarePoints, 5f)
                    .AddOdds(BlockShape.X, 5f)
                    .AddOdds(BlockShape.CrossEmpty, 5f)
                    .AddOdds(BlockShape.ParallelLines, 5)
            });
        
        // Output of the evolving factory passes through RandomRotationBlockFactoryDecorator. The
        // custom factory that GetBlockFactory adds is not wrapped by it.
        return new RandomRotationBlockFactoryDecorator(factory);
    }
    
    private IColorFactory GetEvolvingColorFactory()
    {
        // Colors change at fewer thresholds than blocks: the starting mix, then 16, 75, 95, 115
        // and 123 (indices 1 and 3 to 6). Each stage pairs a weighted color factory with an
        // AltColorSymmetricDecoratorFactory, in that order. The decorator takes (0, 2) before 75,
        // (1, 3) from 75 through the 115 stage, and (2, 3) from 123. At the start Type1 carries
        // weight 30 against 8 for each other type, while at 16 Type2 and Type3 lead with 50 and
        // 40.
        return new EvolvingColorFactory(m_progressMgr, new SerialColorFactory(new IColorFactory[]
        {
            new WeightedRandomColorFactory()
                .AddOdds(TileBaseType.Type1, 30f)
                .AddOdds(TileBaseType.Type2, 8f)
                .AddOdds(TileBaseType.Type3, 8f)
                .AddOdds(TileBaseType.Type4, 8f),
            
            new AltColorSymmetricDecoratorFactory(0, 2)
        }),
        new Dictionary<int, IColorFactory>()
        {
            [GetProgressStep(1)] = new SerialColorFactory(new IColorFactory[]
            {
                new WeightedRandomColorFactory()
                    .AddOdds(TileBaseType.Type1, 5f)
                    .AddOdds(TileBaseType.Type2, 50f)
                    .AddOdds(TileBaseType.Type3, 40f)
                    .AddOdds(TileBaseType.Type4, 5f),
                
                new AltColorSymmetricDecoratorFactory(0, 2)
            }),
            
            [GetProgressStep(3)] = new SerialColorFactory(new IColorFactory[]
            {
                new WeightedRandomColorFactory()
                    .AddOdds(TileBaseType.Type1, 50f)
                    .AddOdds(TileBaseType.Type2, 5f)
                    .AddOdds(TileBaseType.Type3, 5f)
                    .AddOdds(TileBaseType.Type4, 50f),
                
                new AltColorSymmetricDecoratorFactory(1, 3)
            }),
            
            [GetProgressStep(4)] = new SerialColorFactory(new IColorFactory[]
            {
                new WeightedRandomColorFactory()
                    .AddOdds(TileBaseType.Type1, 5f)
                    .AddOdds(TileBaseType.Type2, 50f)
                    .AddOdds(TileBaseType.Type3, 20f)
                    .AddOdds(TileBaseType.Type4, 5f),
                
                new AltColorSymmetricDecoratorFactory(1, 3)
            }),
            
            [GetProgressStep(5)] = new SerialColorFactory(new IColorFactory[]
            {
                new WeightedRandomColorFactory()
                    .AddOdds(TileBaseType.Type1, 15f)
                    .AddOdds(TileBaseType.Type2, 10f)
                    .AddOdds(TileBaseType.Type3, 10f)
                    .AddOdds(TileBaseType.Type4, 15f),
                
                new AltColorSymmetricDecoratorFactory(1, 3)
            }),
            
                    
            [GetProgressStep(6)] = new SerialColorFactory(new IColorFactory[]
            {
                new WeightedRandomColorFactory()
                    .AddOdds(TileBaseType.Type1, 10f)
                    .AddOdds(TileBaseType.Type2, 10f)
                    .AddOdds(TileBaseType.Type3, 10f)
                    .AddOdds(TileBaseType.Type4, 10f),
                
                new AltColorSymmetricDecoratorFactory(2, 3)
            })
        });
    }
}
