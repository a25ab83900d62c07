// Stand-in for NGUI's UITweener: the base of the tweens. After its delay a tween runs over
// `duration` seconds of real time, samples its value each frame through the easing method, then
// disables itself and calls its finish callbacks once. Begin restarts a tween on an object.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceOut
    }

    public Method method = Method.Linear;
    public float duration = 1f;
    public float delay;

    private bool m_started;
    private float m_startTime;
    private List<EventDelegate.Callback> m_onFinished = new List<EventDelegate.Callback>();

    /// <summary>Finds or adds the tween on the object and starts it from the beginning.</summary>
    public static T Begin<T>(GameObject _go, float _duration, float _delay = 0f) where T : UITweener
    {
        T comp = _go.GetComponent<T>();
        if (comp == null)
            comp = _go.AddComponent<T>();
        comp.duration = _duration;
        comp.delay = _delay;
        comp.m_started = false;
        comp.m_onFinished.Clear();
        comp.enabled = true;
        return comp;
    }

    /// <summary>Makes the callback the only one called when the tween finishes.</summary>
    public void SetOnFinished(EventDelegate.Callback _callback)
    {
        m_onFinished.Clear();
        m_onFinished.Add(_callback);
    }

    protected void Update()
    {
        float now = Time.realtimeSinceStartup;
        if (!m_started)
        {
            m_started = true;
            m_startTime = now + delay;
        }
        if (now < m_startTime)
            return;

        float factor = duration > 0f ? Math.Min((now - m_startTime) / duration, 1f) : 1f;
        bool finished = factor >= 1f;
        Sample(factor, finished);
        if (!finished)
            return;

        enabled = false;
        List<EventDelegate.Callback> callbacks = m_onFinished;
        m_onFinished = new List<EventDelegate.Callback>();
        foreach (EventDelegate.Callback callback in callbacks)
            callback();
    }

    /// <summary>Applies the value at the given point (0 to 1) of the tween, eased by its method.</summary>
    public void Sample(float _factor, bool _isFinished)
    {
        float f = Mathf.Clamp01(_factor);
        switch (method)
        {
            case Method.EaseIn:
                f = 1f - (float)Math.Cos(f * Math.PI * 0.5);
                break;
            case Method.EaseOut:
                f = (float)Math.Sin(f * Math.PI * 0.5);
                break;
            case Method.EaseInOut:
                f = 0.5f - 0.5f * (float)Math.Cos(f * Math.PI);
                break;
            case Method.BounceOut:
                f = BounceOut(f);
                break;
        }
        OnUpdate(f, _isFinished);
    }

    private static float BounceOut(float _f)
    {
        if (_f < 1f / 2.75f)
            return 7.5625f * _f * _f;
        if (_f < 2f / 2.75f)
        {
            _f -= 1.5f / 2.75f;
            return 7.5625f * _f * _f + 0.75f;
        }
        if (_f < 2.5f / 2.75f)
        {
            _f -= 2.25f / 2.75f;
            return 7.5625f * _f * _f + 0.9375f;
        }
        _f -= 2.625f / 2.75f;
        return 7.5625f * _f * _f + 0.984375f;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public abstract void SetStartToCurrentValue();

    public abstract void SetEndToCurrentValue();
}
