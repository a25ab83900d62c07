/*
 * Gives limits, color and shape ranges, random choices and conversions between characters and tile
 * types. Colors are the tile types from Type1 through Type4 by integer value. Shape ranges run
 * from the lowest to the highest BlockShape value, and randomness comes from one shared Random
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Various game model constants
/// </summary>
public static class ModelConsts {
	// max rows
	public const int MAX_ROWS = 10;
	// min poppable cluster
	public const int MIN_POPPABLE_CLUSTER_SIZE = 6;
	// max allowed cluster
	public const int MAX_CLUSTER_SIZE = 12;

	public static System.Random RandomObj {
		get { return s_random; }
	}

	/// <summary>
	/// Compares integer values, so any type whose value falls between Type1 and Type4 counts as a
	/// color.
	/// </summary>
	public static bool IsColor(TileBaseType _type) {
		var intType = (int)_type;
		return intType >= (int)FirstTileType && intType <= (int)LastTileType; 
	}

	public static bool IsColorOrBlock(TileBaseType _type) {
		return IsColor(_type) ||
			_type == TileBaseType.OuterBlock ||
			_type == TileBaseType.InnerBlock;
	}

	public static bool IsColorOrEmpty(TileBaseType _type) {
		return IsColor(_type) ||
			_type == TileBaseType.Empty;
	}

    /// <summary>
    /// Builds a new list on each read.
    /// </summary>
    public static IList<TileBaseType> AllColors {
        get {
            var list = new List<TileBaseType>();
            for (int i = (int)FirstTileType; i <= (int)LastTileType; i++) {
                list.Add((TileBaseType)i);
            }
            return list;
        }
    }

    public static IList<BlockShape> AllShapes {
        get {
            var list = new List<BlockShape>();
            // Adds every integer from the lowest to the highest declared value, because
            // Enum.GetValues returns values sorted in ascending order.
            for (int i = (int)FirstBlockShape; i <= (int)LastBlockShape; i++) {
                list.Add((BlockShape)i);
            }
            return list;
        }
    }

	static System.Random s_random = new System.Random();
	public static TileBaseType GetRandomColor() {
		// Random.Next excludes its upper bound, so the +1 lets Type4 be chosen.
		return (TileBaseType)s_random.Next((int)TileBaseType.Type1, ((int)TileBaseType.Type4) + 1);
	}

	public static BlockShape GetRandomBlockShape() {
		return GetRandomBlockShape(FirstBlockShape, LastBlockShape);
	}

	public static BlockShape GetRandomBlockShape(BlockShape _from, BlockShape _to) {
		return (BlockShape)s_random.Next((int)_from, ((int)_to) + 1);
	}

	public static TileBaseType FirstTileType { 
		get { return TileBaseType.Type1; } 
	}

	public static TileBaseType LastTileType { 
		get { return TileBaseType.Type4; } 
	}

	public static BlockShape FirstBlockShape { 
		get { return System.Enum.GetValues(typeof(BlockShape)).Cast<BlockShape>().First(); } 
	}

	public static BlockShape LastBlockShape { 
		get { return System.Enum.GetValues(typeof(BlockShape)).Cast<BlockShape>().Last(); } 
	}

	public static int GetTileCode(Tile _tile) {
		return TileTypeToInt(_tile.BaseType);
	}

	public static int TileTypeToInt(TileBaseType _type) {
		return (int)_type;
	}

	/// <summary>
	/// Reads a single digit: '3' becomes 3 and is then range-checked. A non-digit makes
	/// Convert.ToInt32 throw FormatException, and that gives false.
	/// </summary>
	public static bool IsTileType(char _char) {
		try {
			var intvalue = Convert.ToInt32(_char.ToString());
			return intvalue >= (int)FirstTileType && intvalue <= (int)LastTileType;
		} catch(Exception _ex) {
			return false;
		}
	}

	/// <summary>
	/// Does no range check: '9' casts to whatever value 9 is, and a non-digit throws.
	/// </summary>
	public static TileBaseType CharToTileType(char _char) {
		var type = Convert.ToInt32(_char.ToString());
		return (TileBaseType)type;
	}
}
