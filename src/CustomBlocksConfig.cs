/// <summary>
/// Groups custom block and color totals with the factories that create and paint blocks.
/// </summary>
public struct CustomBlocksConfig
{
    public int TotalCustomBlocks;
    public int TotalCustomColors;
    public IBlockFactory BlockFactory;
    public IColorFactory ColorFactory;
}
