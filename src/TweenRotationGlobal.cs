/*
 * NGUI tweener that moves the world rotation of its transform. OnUpdate interpolates each Euler
 * component separately from 'from' to 'to' and writes the result through value, which reads and
 * sets transform.rotation via eulerAngles.
 */
using UnityEngine;

/// <summary>
/// Tween the object's global rotation.
/// </summary>

public class TweenRotationGlobal : UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	private bool m_cached;

    private Transform m_transform;

	/// <summary>
	/// The transform is cached on first use, so value works when it is first read from Begin or
	/// from an editor context menu.
	/// </summary>
	void Cache ()
	{
		m_cached = true;
		m_transform = transform;
	}

	/// <summary>
	/// Tween's current value.
	/// </summary>

    public Vector3 value
	{
		get
		{
			if (!m_cached) Cache();
            if (m_transform != null)
                return m_transform.rotation.eulerAngles;
            else return Vector3.zero;
		}
		set
		{
			if (!m_cached) Cache();
            if (m_transform != null)
            {
                Quaternion q = m_transform.rotation;
                q.eulerAngles = value;
                m_transform.rotation = q;
            }
		}
	}

    /// <summary>
    /// Tween the value.
    /// </summary>

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Each angle is interpolated on its own with no wrap-around. For example, y from 350 to 10
        // passes through 180 at factor 0.5, turning 340 degrees instead of 20.
        value = new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor));
    }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenRotationGlobal Begin (GameObject go, float duration, Vector3 rot)
	{
		TweenRotationGlobal comp = UITweener.Begin<TweenRotationGlobal>(go, duration);
		// The start is the current world rotation, and eulerAngles reports it in the 0–360 range.
		comp.from = comp.value;
		comp.to = rot;

		// A duration of zero or less jumps straight to the end rotation and disables the tweener.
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
