/// <summary>
/// Context names for panels; BlockSwap is the only one.
/// </summary>
public static class PanelContext
{
    public const string BlockSwap = "BlockSwap";
}
