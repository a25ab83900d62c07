/*
 * Places a TextMeshPro text inside an NGUI table. Awake adds a ContentSizeFitter so the
 * RectTransform follows the text. Sizing then copies that rect size, clamped and padded, into the
 * parent UIWidget and repositions the first UITable found from the widget's parent downward.
 * Sizing runs one frame after Awake and after each OnEnable when auto-adjust is on, on demand
 * through Apply, and one tick after a global language change, which first sets the rect from the
 * text bounds.
 */
using System.Collections;
using ValleRia.Localization;
using ValleRia.Logging;
using ValleRia.Tick;

using UnityEngine;
using UnityEngine.UI;

// +requires TextMeshPro gameobject parent to have a UIWidget

// REASON: contentsizefitter
[RequireComponent(typeof(RectTransform))]
public class TMPInNGUITable : MonoBehaviour
{
    public ContentSizeFitter.FitMode m_verticalFit;
    public int m_paddingX;
    public int m_paddingY;
    public bool m_autoAdjust = true;

    public ContentSizeFitter.FitMode m_horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
    public int m_minWidth = -1;
    public int m_maxWidth = -1;
    public int m_minHeight = -1;
    public int m_maxHeight = -1;

    void Awake()
    {
        var csf = gameObject.AddComponent<ContentSizeFitter>();
        csf.horizontalFit = m_horizontalFit;
        csf.verticalFit = m_verticalFit;

        if (m_autoAdjust)
            StartCoroutine(AdjustOnNextFrame());

        // The handler is registered in Awake and removed only in OnDestroy, so language changes
        // are handled even while the object is disabled.
        Localizer.OnGlobalLanguageChanged += HandleOnGlobalLanguageChanged;
    }

    void OnEnable()
    {
        if (m_autoAdjust)
            StartCoroutine(AdjustOnNextFrame());
    }

    void OnDestroy()
    {
        Localizer.OnGlobalLanguageChanged -= HandleOnGlobalLanguageChanged;
    }

    IEnumerator AdjustOnNextFrame()
    {
        // The size is read a frame later instead of in the same call that added or enabled the
        // fitter.
        yield return null;

        AdjustSize();
    }

    public void Apply()
    {
        AdjustSize();
    }
    
    void AdjustSize()
    {
        var widget = transform.parent.GetComponent<UIWidget>();
        if (widget == null)
        {
            ValleRia.Logging.Logger.Error("TMPInNGUITable components requires that the parent object has a UIWidget component.");
            return;
        }

        // get width and height
        var rectTransform = GetComponent<RectTransform>();
        // For example, a rect width of 180.7 is truncated to 180, raised to a minimum of 200, then
        // padded by 10 on each side, so the widget width is 220.
        widget.width = GetWidth(rectTransform) + m_paddingX*2;
        widget.height = GetHeight(rectTransform) + m_paddingY*2;

        // call reposition
        var table = widget.parent.GetComponentInChildren<UITable>();
        if (table == null)
        {
            ValleRia.Logging.Logger.Warning("TMPInNGUITable components work best if the parent's parent object have a UITable component. Otherwise there is no real point to use them.");
            return;
        }
        table.Reposition();
    }

    void HandleOnGlobalLanguageChanged(ILangDictionary _dic, string _newLang, string _prevLang)
    {
        var textComp = GetComponent<TMPro.TextMeshPro>();
        var bounds = textComp.bounds;
        RectTransform t = GetComponent<RectTransform>();
        // The rect is set directly from the text bounds before the delayed Apply, so the new
        // language's text size is used.
        t.sizeDelta = new Vector2(bounds.size.x, bounds.size.y);

        TickHelper.SetTimeout(1, _ => Apply());
    }


    int GetWidth(RectTransform rectTransform)
    {
        int width = (int)rectTransform.rect.size.x;
        // A bound of zero or less turns that limit off, which is why the defaults are -1.
        if (m_minWidth > 0 && width < m_minWidth)
            width = m_minWidth;
        if (m_maxWidth > 0 && width > m_maxWidth)
            width = m_maxWidth;

        return width;
    }
    int GetHeight(RectTransform rectTransform)
    {
        int height = (int)rectTransform.rect.size.y;
        if (m_minHeight > 0 && height < m_minHeight)
            height = m_minHeight;
        if (m_maxHeight > 0 && height > m_maxHeight)
            height = m_maxHeight;

        return height;
    }
}
