// Stand-in for NGUI's UIWidget: keeps colour, alpha, depth and size as set; nothing is drawn.
using System;
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public void SetDimensions(int _width, int _height)
    {
        width = _width;
        height = _height;
    }

    /// <summary>Puts the widget on whole pixels.</summary>
    public void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3((float)Math.Round(pos.x), (float)Math.Round(pos.y), pos.z);
    }
}
