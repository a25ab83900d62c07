/// <summary>
/// Sorting layer names; each value must match a sorting layer defined in the Unity project.
/// </summary>
public static class SortingConsts
{
    public const string DefaultLayer = "Default";
    public const string BoardLayer = "Board";
    public const string BlockLayer = "Block";
    public const string PanelNormalLayer = "PanelNormal";
    public const string PanelHighLayer = "PanelHigh";
    public const string PanelAlertLayer = "PanelAlert";
}
