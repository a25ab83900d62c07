/*
 * Drives the look and input of one board tile. Child sprites named by the constants below are
 * switched so that only the one for the tile's base type is active, and a TextMeshPro child shows
 * the tile's text. Touch goes through a BoxCollider2D, with clicks and drags forwarded to the
 * public delegates. SetTile must run before anything reads TileObj or BaseType, because m_tile is
 * unset until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using TMPro;

public class TileView : MonoBehaviour
{
    // Prefab names, must not change!
    public const string TILE_EMPTY = "tile_empty";
    public const string TILE_OUTER_BLOCK = "tile_outer_block";
    public const string TILE_BLOCK = "tile_block";
    public const string TILE_DIVIDER = "tile_divider";

    /// <summary>
    /// Type sprites are named with this prefix plus the tile code, and HideAllSprites builds the
    /// same names from the TileTypeToInt range.
    /// </summary>
    private const string TILE_PREFIX = "tile_";
    private const string LABEL_NAME = "text";

    public GameObject m_sprite;
    
    public delegate void InputDelegate(TileView _tile);
    public InputDelegate onDragStarted;
    public InputDelegate onDragEnded;
    public InputDelegate onClick;

    private Tile m_tile;
    private Point m_pos;
    private EmptyTilePattern m_emptyTilePattern;

    private void Awake()
    {
        // Clears the label and resets the pattern before any SetTile, so empty tiles use the
        // standard sprite until SetEmptyTilePattern is called. A new pattern shows only on the
        // next ShowSprite.
        SetText(string.Empty);
        m_emptyTilePattern = EmptyTilePattern.Default;
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    public void EnableTouch()
    {
        GetComponent<BoxCollider2D>().enabled = true;
    }

    public void DisableTouch()
    {
        GetComponent<BoxCollider2D>().enabled = false;
    }

    public void SetPos(Point _pos)
    {
        m_pos = _pos;
    }

    public void SetTile(Tile _tile)
    {
        m_tile = _tile;
        // Hiding everything first leaves exactly one base sprite active, whatever was shown
        // before.
        HideAllSprites();
        ShowSprite(m_tile.BaseType);
    }

    public void CloneFrom(TileView _sourceView)
    {
        // Copies only the base type into a new Tile. It then mirrors each UISprite descendant's
        // active state and sprite name from the source child of the same name, plus the label
        // text, instead of calling SetTile.
        m_tile = new Tile(_sourceView.TileObj.BaseType);

        var thisLabels = SceneViewUtils.GetAllDescendants<UISprite>(transform);
        foreach (var thisLabel in thisLabels)
        {
            var othLabel = _sourceView.transform.Find(thisLabel.name).GetComponent<UISprite>();
            thisLabel.gameObject.SetActive(othLabel.gameObject.activeSelf);
            thisLabel.spriteName = othLabel.spriteName;
        }

        var thisText = GetTextLabel();
        var othText = _sourceView.transform.Find(LABEL_NAME).GetComponent<TextMeshPro>();
        thisText.text = othText.text;
    }

    public void SetEmptyTilePattern(EmptyTilePattern _pattern)
    {
        m_emptyTilePattern = _pattern;
    }

    public void SetText(string _str)
    {
        var label = GetTextLabel();
        label.text = _str;
    }

    public string GetText()
    {
        var label = GetTextLabel();
        return label.text;
    }

    public void UseLargeCollider()
    {
        var boxCollider2 = GetComponent<BoxCollider2D>();
        var size = boxCollider2.size;

        // Scales the current size, so each call compounds: two calls give 1.8 * 1.8 = 3.24 times
        // the original.
        size.x *= 1.8f;
        size.y *= 1.8f;

        GetComponent<BoxCollider2D>().size = size;
    }

    /// <summary>
    /// Reparents only the m_sprite object, not this view's own transform.
    /// </summary>
    public void AddTo(Transform _parent)
    {
        m_sprite.transform.parent = _parent; 
    }

    public void SetDepth(int _depth)
    {
        foreach (var tile in GetAllSprites())
        {
            tile.GetComponent<UIWidget>().depth = _depth;
        }

        // Example: depth 5 puts every sprite at 5 and this object's own widget at 15.
        GetComponent<UIWidget>().depth = _depth + 10;
    }
    
    public void SetTextSortingLayer(string _sortingLayer)
    {
        GetTextLabel().sortingLayerID = SortingLayer.NameToID(_sortingLayer);
    }

    public void SetTextDepth(int _order)
    {
        GetTextLabel().sortingOrder = _order;
    }

    private void HideAllSprites()
    {
        for (int typeIndex = ModelConsts.TileTypeToInt(TileBaseType.Type1);
             typeIndex <= ModelConsts.TileTypeToInt(TileBaseType.Type4);
             typeIndex++)
        {
            TryHideTile(TILE_PREFIX + typeIndex);    
        }

        TryHideTile(TILE_EMPTY);
        TryHideTile(TILE_OUTER_BLOCK);
        TryHideTile(TILE_BLOCK);
        TryHideTile(TILE_DIVIDER);
    }

    private IList<Transform> GetAllSprites()
    {
        var sprites = new List<Transform>();
        sprites.Add(transform.Find(TILE_EMPTY));
        sprites.Add(transform.Find(TILE_OUTER_BLOCK));
        sprites.Add(transform.Find(TILE_BLOCK));
        sprites.Add(transform.Find(TILE_DIVIDER));
        for (int typeIndex = ModelConsts.TileTypeToInt(TileBaseType.Type1);
            typeIndex <= ModelConsts.TileTypeToInt(TileBaseType.Type4);
            typeIndex++)
        {
            // The numbered type sprites are taken by child index of this transform, so the child
            // order must match the TileTypeToInt values.
            sprites.Add(transform.GetChild(typeIndex));
        }
        return sprites;
    }

    private void ShowSprite(TileBaseType _type)
    {
        string spriteName = null;
        switch (_type)
        {
            case TileBaseType.OuterBlock:
                spriteName = TILE_OUTER_BLOCK;
                break;
            case TileBaseType.InnerBlock:
                spriteName = TILE_BLOCK;
                break;
            case TileBaseType.Empty:
                spriteName = TILE_EMPTY;
                break;
            case TileBaseType.SpaceDivider:
                spriteName = TILE_DIVIDER;
                break;
            case TileBaseType.Type1:
            case TileBaseType.Type2:
            case TileBaseType.Type3:
            case TileBaseType.Type4:
                // Uses the code of m_tile rather than _type, so the restore step in DoBlink shows
                // the stored tile's sprite.
                spriteName = TILE_PREFIX + ModelConsts.GetTileCode(m_tile);
                break;
            default:
                // Any base type not listed above throws.
                throw new ArgumentOutOfRangeException();
        }
        var sprite = m_sprite.transform.Find(spriteName);
        // A sprite missing from the prefab is skipped without error.
        if (sprite != null)
            sprite.gameObject.SetActive(true);

        if (sprite != null)
            UpdateVariation(_type, sprite.GetComponent<UISprite>());
    }

    public TextMeshPro GetTextLabel()
    {
        // Returns null when m_sprite has no child named text.
        var tf = m_sprite.transform.Find(LABEL_NAME);
        if (tf != null)
        {
            return tf.GetComponent<TextMeshPro>();
        }
        return null;
    }

    public Tile TileObj
    {
        get { return m_tile; }
    }

    public bool IsEmpty()
    {
        return BaseType == TileBaseType.Empty;
    }

    public bool IsSpaceDivider()
    {
        return BaseType == TileBaseType.SpaceDivider;
    }

    public TileBaseType BaseType
    {
        get { return TileObj.BaseType; }
    }

    public Point Pos
    {
        get { return m_pos; }
    }

    public void SetOpacity(float _percentFactor)
    {
        // Only direct children of this transform that carry a UISprite are changed; the label and
        // other children keep their alpha.
        for (var i = 0; i < transform.childCount; ++i)
        {
            var sprite = transform.GetChild(i).GetComponent<UISprite>();
            if (sprite == null)
            {
                continue;
            }
            sprite.alpha = _percentFactor;
        }
    }
    
    public void Blink(int _times)
    {
        StartCoroutine(DoBlink(_times));
    }

    public void BlinkLabel(int _times)
    {
        StartCoroutine(DoBlinkLabel(_times));
    }

    public void Jump(float _offsetY, TimeSpan _dur, TimeSpan _delay)
    {
        var pos = transform.localPosition;
        // The return tween starts from wherever the transform is when the rise ends, and it lands
        // on the captured start position with no delay.
        SceneViewUtils.MoveTo(transform, pos, pos + Vector3.up * _offsetY, _dur, _delay, UITweener.Method.EaseOut,
            () => SceneViewUtils.MoveTo(transform, transform.localPosition, pos, _dur, TimeSpan.Zero, UITweener.Method.BounceOut));
    }

    private void TryHideTile(string _name)
    {
        var sprite = m_sprite.transform.Find(_name);
        if (sprite != null)
            sprite.gameObject.SetActive(false);
    }

    private void TryShowTile(string _name)
    {
        var sprite = m_sprite.transform.Find(_name);
        if (sprite != null)
            sprite.gameObject.SetActive(true);
    }

    private void UpdateVariation(TileBaseType _type, UISprite _sprite)
    {
        // Only Empty has a variation; every other type keeps the sprite name from the prefab.
        switch (_type)
        {
            case TileBaseType.Empty:
                _sprite.spriteName = GetEmptySpriteName();
                break;
        }
    }

    private string GetEmptySpriteName()
    {
        if (m_emptyTilePattern == EmptyTilePattern.Variation1)
            return "tile_empty_2";
        return TILE_EMPTY;
    }

    private IEnumerator DoBlink(int _times)
    {
        // Each half of a blink waits half of GetTileBlinkDur(1), so one cycle takes a full blink
        // duration.
        var delay = (float) ViewConsts.GetTileBlinkDur(1).TotalSeconds / 2;
        // The color is read once, so every restore returns the original alpha.
        var color = GetTextLabel().color;
        // Runs _times cycles, and zero or less blinks none. Example: 2 gives two hide-show pairs
        // and four waits.
        while (--_times >= 0)
        {
            // Swaps to the empty sprite with a transparent label, then back to the tile's own
            // sprite.
            HideAllSprites();
            ShowSprite(TileBaseType.Empty);
            GetTextLabel().color = new Color(color.r, color.g, color.b, 0);
            yield return new WaitForSeconds(delay);

            HideAllSprites();
            ShowSprite(m_tile.BaseType);
            GetTextLabel().color = new Color(color.r, color.g, color.b, color.a);
            yield return new WaitForSeconds(delay);
        }
    }

    private IEnumerator DoBlinkLabel(int _times)
    {
        var delay = (float)ViewConsts.GetTileBlinkDur(1).TotalSeconds / 2;
        var color = GetTextLabel().color;
        while (--_times >= 0)
        {
            // Same timing as DoBlink, but only the label fades and the sprites stay as they are.
            GetTextLabel().color = new Color(color.r, color.g, color.b, 0);
            yield return new WaitForSeconds(delay);
            GetTextLabel().color = new Color(color.r, color.g, color.b, color.a);
            yield return new WaitForSeconds(delay);
        }
    }

    private void OnClick()
    {
        // The null check skips the call when nothing has subscribed.
        if (onClick != null)
        {
            onClick(this);
        }
    }

    private void OnDragStart()
    {
        if (onDragStarted != null)
        {
            onDragStarted(this);
        }
    }

    private void OnDragEnd()
    {
        if (onDragEnded != null)
        {
            onDragEnded(this);
        }
    }
}
