// Stand-in for NGUI's UISprite: a widget showing a named sprite of an atlas, with a fill amount.
using System;

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;

    private float m_fillAmount = 1f;

    public float fillAmount
    {
        get { return m_fillAmount; }
        set { m_fillAmount = UnityEngine.Mathf.Clamp01(value); }
    }
}
