/// <summary>
/// Negative values mark blocked or divider tiles, zero is Empty, and positive values are tile
/// types.
/// </summary>
public enum TileBaseType
{
    OuterBlock = -3,
    InnerBlock = -2,
    SpaceDivider = -1,
    Empty = 0,
    Type1 = 1,
    Type2 = 2,
    Type3 = 3,
    Type4 = 4,
}
