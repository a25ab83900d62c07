// Stand-in for NGUI's SpringPanel: eases a scroll view's panel towards a position over frames,
// moving its clip offset the other way, and tells the scroll view when it stops.
using System;
using UnityEngine;

/// <summary>
/// This stub signals the end of a move only through the scroll view's onStoppedMoving, while NGUI's
/// SpringPanel also has its own onFinished callback.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    private float m_lastTime;

    public static SpringPanel Begin(GameObject _go, Vector3 _pos, float _strength)
    {
        SpringPanel sp = _go.GetComponent<SpringPanel>();
        if (sp == null)
            sp = _go.AddComponent<SpringPanel>();
        sp.target = _pos;
        sp.strength = _strength;
        sp.m_lastTime = Time.realtimeSinceStartup;
        sp.enabled = true;
        return sp;
    }

    protected void Update()
    {
        float now = Time.realtimeSinceStartup;
        float step = 1f - (float)Math.Exp(-strength * (now - m_lastTime));
        m_lastTime = now;

        Vector3 before = transform.localPosition;
        Vector3 after = before + (target - before) * step;
        Vector3 left = target - after;
        bool done = left.x * left.x + left.y * left.y + left.z * left.z < 0.01f;
        if (done)
            after = target;
        transform.localPosition = after;

        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector3 delta = after - before;
            panel.clipOffset = new Vector2(panel.clipOffset.x - delta.x, panel.clipOffset.y - delta.y);
        }

        if (done)
        {
            enabled = false;
            UIScrollView sv = GetComponent<UIScrollView>();
            if (sv != null && sv.onStoppedMoving != null)
                sv.onStoppedMoving();
        }
    }
}
