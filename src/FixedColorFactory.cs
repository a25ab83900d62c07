/*
 * Paints every tile of a block with one stored color; the parameterless constructor draws that
 * color randomly, once, at construction.
 */
using UnityEngine;

public class FixedColorFactory : IColorFactory
{
    private TileBaseType m_color;

    public FixedColorFactory() : this(ModelConsts.GetRandomColor()) { }

    public FixedColorFactory(TileBaseType _color)
    {
        m_color = _color;
    }

    public Block PaintBlock(Block _block)
    {
        _block.ReplaceAll(m_color);

        return _block;
    }
}
