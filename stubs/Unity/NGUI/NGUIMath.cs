// Stand-in for NGUI's NGUIMath: the colour helper the views use.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>Turns 0xRRGGBBAA into a colour.</summary>
    public static Color HexToColor(uint _val)
    {
        return new Color(((_val >> 24) & 0xFF) / 255f, ((_val >> 16) & 0xFF) / 255f, ((_val >> 8) & 0xFF) / 255f, (_val & 0xFF) / 255f);
    }
}
