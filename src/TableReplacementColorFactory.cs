/*
 * Recolors a block's tiles by mapping each color through a lookup table, using the shared grid
 * utilities.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TableReplacementColorFactory : IColorFactory {

    Dictionary<TileBaseType, TileBaseType> m_replacements;

	public TableReplacementColorFactory(IDictionary<int, int> _replacements) 
    : this(_replacements.ToDictionary(pair => (TileBaseType)pair.Key, pair => (TileBaseType)pair.Value)) { }

    public TableReplacementColorFactory (IDictionary<TileBaseType, TileBaseType> _replacements)
	{
        // Copied into a new dictionary, so later changes to the caller's table don't alter this
        // factory.
        m_replacements = _replacements.ToDictionary(pair => pair.Key, pair => pair.Value);
	}

    public Block PaintBlock(Block _block)
    {
        TileGridUtils.ReplaceColors(_block, m_replacements);
        return _block;
    }

}
