using System;
using System.Collections.Generic;

public class AltColorSymmetricDecoratorFactory : IColorFactory {

    private int m_minTiles;
    private int m_maxTiles;

	public AltColorSymmetricDecoratorFactory (int _minTiles, int _maxTiles)
	{
        m_minTiles = _minTiles;
        m_maxTiles = _maxTiles;
	}

    public Block PaintBlock(Block _block)
    {
        TileBaseType origType = _block.Tiles[0].TileObj.BaseType;
        TileBaseType colorToDuplicate = origType;
        while (colorToDuplicate == origType)
        {
            colorToDuplicate = ModelConsts.GetRandomColor();
        }

        int targetTiles = ModelConsts.RandomObj.Next(m_minTiles, m_maxTiles + 1);
        if (targetTiles == 0)
        {
            return _block;
        }

        // Get possible coloring variants from the symmetric painting helpers
        IList<Block> variations = new List<Block>();
        BlockShape shape = BlockShape.Y;
        try {
            shape = BlockUtils.DeduceShape(_block);
            variations = SymmetricPaintingHelper.GetBlocks(shape);
        }
        catch (NotSupportedException) {
            variations = new List<Block>();
        }
        catch (ArgumentOutOfRangeException) {
            SWLogger.Error("No coloring variations found for block: " + shape);
        }
        if (variations.Count == 0)
        {
            SWLogger.Debug("Shape does not allow any coloring: " + shape);
            return _block;
        }

        Block chosenVariation = ChooseVariation(variations, targetTiles, m_minTiles, m_maxTiles);

        if (chosenVariation != null)
        {
            foreach (BoardTile tile in chosenVariation.Tiles)
            {
                _block.RelaceTileAt(tile.X, tile.Y, colorToDuplicate);
            }
        }
        else
        {
            SWLogger.Warning("No coloring scheme found for painting block: " + shape + ", target=" + targetTiles + ", min=" + m_minTiles + ", max=" + m_maxTiles + ", block=" + BlockUtils.DeduceShape(_block));
        }

		return _block;
    }

    /// <summary>
    /// Chooses a random variation that is painted with _tilesToColor tiles, if available.
    /// Otherwise it choses variations with fewer or greater tiles than specified, obeying upper and lower bounds if possible.
    /// If no such variation exists, null is returned
    /// </summary>
    /// <returns>The variation.</returns>
    /// <param name="_variations">Variations.</param>
    /// <param name="_tilesToColor">Tiles to color.</param>
    /// <param name="_minTiles">Minimum tiles.</param>
    /// <param name="_maxTiles">Max tiles.</param>
    private Block ChooseVariation(IList<Block> _variations, int _tilesToColor, int _minTiles, int _maxTiles)
    {
        Dictionary<int, List<Block>> variationsBySize = new Dictionary<int, List<Block>>();
        //Group variations by tiles to be colored
        foreach (Block b in _variations)
        {
            int count = b.Size;
            if (!variationsBySize.ContainsKey(count))
            {
                variationsBySize[count] = new List<Block>();
            }
            variationsBySize[count].Add(b);
        }

        // Expand indexed search outwards from tilesToColor, prioritizing lower indices if the counts are equal
        IList<int> searchSizesOrdered = GetSearchSizesOrdered(_tilesToColor, _minTiles, _maxTiles);
        foreach (int key in searchSizesOrdered)
        {
            List<Block> potentialBlocks;
            if (variationsBySize.TryGetValue(key, out potentialBlocks) && potentialBlocks.Count > 0)
            {
                int random = ModelConsts.RandomObj.Next(0, potentialBlocks.Count);
                return potentialBlocks[random];
            }
        }

        return null;
    }

    private IList<int> GetSearchSizesOrdered(int _tilesToColor, int _minTiles, int _maxTiles)
    {
        List<int> sizes = new List<int>() { _tilesToColor };
        int sign = -1; // flips every time
        int num = 1;
        int delayedFlip = 0;
        bool minOOB = false;
        bool maxOOB = false;
        while (true)
        {
            int key = _tilesToColor + num * sign;
            if (key >= _minTiles && key <= _maxTiles)
            {
                sizes.Add(key);
            }

            if (key < _minTiles)
            {
                minOOB = true;
            }
            if (key > _maxTiles)
            {
                maxOOB = true;
            }

            if (minOOB && maxOOB) // Has to escape at some point! safety first!
            {
                break;
            }
            sign = sign * -1;
            delayedFlip++;
            if (delayedFlip == 2)
            {
                num++;
                delayedFlip = 0;
            }
        }
        return sizes;
    }
}
