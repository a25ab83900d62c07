/*
 * NGUI tweener that fades the color of a TextMeshPro on the same object. The component is looked
 * up once. If it is missing, value reads as black and writes do nothing. OnUpdate lerps between
 * 'from' and 'to'.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// Tween the UI label's color.
/// </summary>

public class TweenTMPColor : UITweener
{
    private bool mCached;
    
	public Color from = Color.white;
	public Color to = Color.white;

    private TextMeshPro m_label;
    
	void Cache()
	{
        mCached = true;
		m_label = GetComponent<TextMeshPro>();
	
        if (m_label != null)
            return;
	}

	/// <summary>
	/// Tween's current value.
	/// </summary>

	public Color value
	{
		get
		{
            if (!mCached) Cache();
			if (m_label != null) return m_label.color;
			
            // Black is returned when no TextMeshPro is found, so Begin on such an object starts
            // its tween from black.
            return Color.black;
		}
		set
		{
			if (!mCached) Cache();

			if (m_label != null) m_label.color = value;
		}
	}

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenTMPColor Begin (GameObject go, float duration, Color color)
	{
		TweenTMPColor comp = UITweener.Begin<TweenTMPColor>(go, duration);
		// The tween starts from the label's current color rather than from the serialized 'from'
		// value.
		comp.from = comp.value;
		comp.to = color;

		// A duration of zero or less applies the target color at once and disables the tweener.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	[ContextMenu("Set 'From' to current value")]
	public override void SetStartToCurrentValue () { from = value; }

	[ContextMenu("Set 'To' to current value")]
	public override void SetEndToCurrentValue () { to = value; }

	[ContextMenu("Assume value of 'From'")]
	void SetCurrentValueToStart () { value = from; }

	[ContextMenu("Assume value of 'To'")]
	void SetCurrentValueToEnd () { value = to; }
}
