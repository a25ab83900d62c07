/*
 * Holds a static index selecting one of five hand-built development block presets, where 0 means
 * disabled. The setter rejects out-of-range values with an error log and keeps the old selection.
 * GetBlockConfig maps indices 1–5 to fixed block lists wrapped by CreateConfig, while
 * UpdateBoardColors remaps board colours only for preset 1.
 */
using UnityEngine;

public static class DevGameplayConfigProvider
{
	/// <summary>
	/// Accepted indices are 0 to 5. Since 0 disables, there are five presets.
	/// </summary>
	public const int TOTAL_DEV_CONFIGS = 6;
	
	private static int s_selectedConfig = 0;
	
	public static int CurrentConfig
	{
		get
		{
			return s_selectedConfig;
		}
		set
		{
			// A rejected value such as 6 or -1 only logs an error; s_selectedConfig keeps its
			// previous value.
			if (value >= TOTAL_DEV_CONFIGS || value < 0)
			{
				SWLogger.Error("Dev config ID out of bounds. Use values 0-" + (TOTAL_DEV_CONFIGS - 1) + " (1-based), 0 means disable");
				return;
			}
			
			s_selectedConfig = value;
			SWLogger.Info("New config value: " + s_selectedConfig);
		}
	}
	
	public static bool IsEnabled
	{
		get
		{
			return CurrentConfig > 0;
		}
	}

	public static CustomBlocksConfig GetBlockConfig()
	{
		if (!IsEnabled)
		{
			// When disabled, returns the default value of CustomBlocksConfig instead of a preset.
			return default(CustomBlocksConfig);
		}
		
		SWLogger.Info("GetBlockConfig: " + s_selectedConfig);
		
		switch (s_selectedConfig)
		{
			case 1: return GetBlockConfig1();
			case 2: return GetBlockConfig2();
			case 3: return GetBlockConfig3();
			case 4: return GetBlockConfig4();
			case 5: return GetBlockConfig5();
			default: return default(CustomBlocksConfig);
		}
	}
	
	public static void UpdateBoardColors(Board _board)
	{
		if (!IsEnabled)
		{
			return;
		}
			
		// Only preset 1 alters colours. Each of 1–4 is paired with the next, and 4 wraps back to
		// 1.
		if (s_selectedConfig == 1)
		{
			TileGridUtils.ReplaceColors(_board, new System.Collections.Generic.Dictionary<int, int>
			                            {
			                            	{ 1, 2 },
			                            	{ 2, 3 },
			                            	{ 3, 4 },
			                            	{ 4, 1 }
			                            });
		}
	}
	
	private static CustomBlocksConfig GetBlockConfig1()
	{
		// Each string passed to CreateBlock is one row of the block table read by
		// RawBlockFactory.FromTable. This preset lists eleven blocks.
		return CreateConfig(
			new FixedBlockBuilder().Add(new Block[]
			                            {
			                            	CreateBlock("11"),
			                            	CreateBlock("44", "  4"),
			                            	CreateBlock("3 ", " 3"),
			                            	CreateBlock("4 ", " 3"),
			                            	CreateBlock("1"),
			                            	CreateBlock(" 1", "2"),
			                            	CreateBlock("22", " 2"),
			                            	CreateBlock("3", "3"),
			                            	CreateBlock("1 1"),
			                            	CreateBlock(" 2", "1 "),
			                            	CreateBlock(" 3 ", "1 1")
			                            }));
	}

	private static CustomBlocksConfig GetBlockConfig2()
	{
		// Four blocks, three of them three rows tall.
		return CreateConfig(new FixedBlockBuilder().Add(new Block[]
		{
			CreateBlock("4 4",
			            " 4 ",
			            "4 4"),
			CreateBlock(" 1 ",
			            "1 1",
			            " 1 "),
			CreateBlock("  2",
			            " 1 ",
			            "1  "),
			CreateBlock("3")
		}));
	}

	private static CustomBlocksConfig GetBlockConfig3()
	{
		return CreateConfig(
			new FixedBlockBuilder().Add(new Block[]
			                            {
			                            	CreateBlock("1  ",
												            " 1 ",
												            "  1"),
			                            	CreateBlock("2  2")
			                            }));
	}
	
	private static CustomBlocksConfig GetBlockConfig4()
	{
		// The only preset that passes its own colour factory: a TableReplacementColorFactory built
		// from an empty dictionary, rather than the AsIsColorFactory default.
		return CreateConfig(
			new FixedBlockBuilder().Add(new Block[]
			                            {
			                            	CreateBlock("11", "3 "),
			                            	CreateBlock("4 4", "4 4")
			                            }),
			new TableReplacementColorFactory(new System.Collections.Generic.Dictionary<int, int>()));
	}
	
	private static CustomBlocksConfig GetBlockConfig5()
	{
		return CreateConfig(
			new FixedBlockBuilder().Add(new Block[]
			                            {
			                            	CreateBlock("111",
			                            	            "222"),
			                            	CreateBlock("344",
			                            	            "  4")
			                            }));
	}

	/// <summary>
	/// A null factory becomes an AsIsColorFactory. Both totals are set from the builder's Count, so
	/// preset 2 gives 4 blocks and 4 colours.
	/// </summary>
	private static CustomBlocksConfig CreateConfig(FixedBlockBuilder _builder, IColorFactory _colorFactory = null)
	{
		if (_colorFactory == null)
		{
			_colorFactory = new AsIsColorFactory();
		}
		
		return new CustomBlocksConfig
		{
			TotalCustomBlocks = _builder.Count,
			TotalCustomColors = _builder.Count,
			ColorFactory = _colorFactory,
			BlockFactory = _builder.Build()
		};
	}
	
	/// <summary>
	/// params lets each row be written as a separate argument, so multi-row blocks can be laid out
	/// vertically in source.
	/// </summary>
	private static Block CreateBlock(params string[] _table) //for better formatting
	{
		return RawBlockFactory.FromTable(_table);
	}
}
