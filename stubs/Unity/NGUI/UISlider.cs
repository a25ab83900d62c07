// Stand-in for NGUI's UISlider: keeps its value between 0 and 1. With no input there is no drag,
// so onDragFinished is only kept for the listeners.
using System;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public delegate void OnDragFinished();

    public OnDragFinished onDragFinished;

    private float m_value = 1f;

    public float value
    {
        get { return m_value; }
    }

    public void Set(float _value)
    {
        m_value = Mathf.Clamp01(_value);
    }
}
