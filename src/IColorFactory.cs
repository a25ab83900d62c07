/// <summary>
/// Applies color to a block and hands back the painted Block for the caller to use.
/// </summary>
public interface IColorFactory
{
    Block PaintBlock(Block _block);
}
