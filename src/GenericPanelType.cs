/*
 * Panel IDs as constants, each value ending in Panel, unlike its constant name.
 */
#region using
#endregion

public static class GenericPanelType
{
    public const string Generic = "GenericPanel";
    public const string ExtraLife = "ExtraLifePanel";
    public const string BlockSwap = "BlockSwapPanel";
    public const string RateApp = "RateAppPanel";
}
