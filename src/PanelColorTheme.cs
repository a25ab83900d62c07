using UnityEngine;

/// <summary>
/// The two background colours (top and bottom part) that GenericPanel.SetTheme gives a panel
/// with a special purpose: extra life, block swap, rating the app.
/// </summary>
public class PanelColorTheme
{
    public static readonly PanelColorTheme ExtraLife = new PanelColorTheme(new Color32(0x85, 0xCC, 0x52, 0xFF), new Color32(0x43, 0x7C, 0x31, 0xFF));
    public static readonly PanelColorTheme SwapBlocks = new PanelColorTheme(new Color32(0xED, 0xC5, 0x32, 0xFF), new Color32(0xB2, 0x7E, 0x37, 0xFF));
    public static readonly PanelColorTheme RateApp = new PanelColorTheme(new Color32(0xCC, 0x52, 0x66, 0xFF), new Color32(0x7C, 0x31, 0x37, 0xFF));

    public readonly Color TopColor;
    public readonly Color BottomColor;

    public PanelColorTheme(Color _topColor, Color _bottomColor)
    {
        TopColor = _topColor;
        BottomColor = _bottomColor;
    }
}
