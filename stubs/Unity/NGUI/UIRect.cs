// Stand-in for NGUI's UIRect: the base of widgets and panels, with an alpha, a parent rect and a
// top anchor. Nothing is laid out or drawn; the values are kept as set.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>An anchor of one side: its offset in pixels, kept as set.</summary>
    public class AnchorPoint
    {
        public int absolute;

        /// <summary>Places the side at the given local position.</summary>
        public void SetVertical(Transform _parent, float _localPos)
        {
            absolute = (int)Math.Round(_localPos);
        }
    }

    public AnchorPoint topAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }

    /// <summary>The nearest UIRect above this one.</summary>
    public UIRect parent
    {
        get
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIRect rect = t.GetComponent<UIRect>();
                if (rect != null)
                    return rect;
            }
            return null;
        }
    }
}
