/*
 * Recolors each tile of a block in place with its own independently drawn random color.
 */
using UnityEngine;

public class RandomColorFactory : IColorFactory
{
    public RandomColorFactory()
    {
    }

    public Block PaintBlock(Block _block)
    {
        foreach (BoardTile tile in _block.Tiles)
        {
            _block.ReplaceTile(tile, ModelConsts.GetRandomColor());
        }

        return _block;
    }
}
