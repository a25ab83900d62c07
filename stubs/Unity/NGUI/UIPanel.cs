// Stand-in for NGUI's UIPanel: keeps alpha, depth, sorting and clip region as set. Nothing is
// drawn, so there are no draw calls to rebuild.
using System;
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth;
    public int sortingOrder;
    public string sortingLayerName;
    public bool useSortingOrder;
    public Vector2 clipOffset;

    private float m_alpha = 1f;
    private Vector4 m_clipRegion;
    private bool m_clipped;

    public override float alpha
    {
        get { return m_alpha; }
        set { m_alpha = Mathf.Clamp01(value); }
    }

    /// <summary>Centre (x, y) and size (z, w) of the clipped area; setting it makes the panel clip.</summary>
    public Vector4 baseClipRegion
    {
        get { return m_clipRegion; }
        set
        {
            m_clipRegion = value;
            m_clipped = true;
        }
    }

    /// <summary>Clips the panel to the rectangle with its bottom left corner at (x, y).</summary>
    public void SetRect(float _x, float _y, float _width, float _height)
    {
        baseClipRegion = new Vector4(_x + _width * 0.5f, _y + _height * 0.5f, _width, _height);
    }

    /// <summary>Size of the clipped area, or of the screen when the panel does not clip.</summary>
    public Vector2 GetViewSize()
    {
        if (m_clipped)
            return new Vector2(m_clipRegion.z, m_clipRegion.w);
        return new Vector2(Screen.width, Screen.height);
    }

    /// <summary>Rebuilds the panel's draw calls: none exist here, as nothing is drawn.</summary>
    public void Refresh()
    {
    }
}
