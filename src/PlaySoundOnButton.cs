/*
 * Plays a named sound through SoundMgr when the UI event chosen by m_trigger reaches the object.
 * The OnHover, OnPress, OnClick and OnSelect methods receive NGUI event messages. Enable and
 * disable triggers play without checking CanPlay, while pointer triggers require the component and
 * any UIButton to be enabled. Custom plays only when Play is called directly.
 */
using UnityEngine;

public class PlaySoundOnButton : MonoBehaviour {
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, Custom, OnEnable, OnDisable }

    public Trigger m_trigger;
    public string m_soundID = "ButtonClicked";

    [System.NonSerialized]
    private bool m_isOver = false;

    /// <summary>
    /// The UIButton is looked up on each call; an object without one counts as enabled.
    /// </summary>
    private bool CanPlay {
        get {
            if (!enabled) {
                return false;
            } else {
                UIButton _btn = GetComponent<UIButton>();
                return _btn == null || _btn.isEnabled;
            }
        }
    }

    void OnEnable() {
        if (m_trigger == Trigger.OnEnable) {
            Play();
        }
    }

    void OnDisable() {
        if (m_trigger == Trigger.OnDisable) {
            Play();
        }
    }

    /// <summary>
    /// For OnMouseOver, repeated reports of the same hover state are ignored, so two enter reports
    /// without a leave play once.
    /// </summary>
    void OnHover(bool isOver) {
        if (m_trigger == Trigger.OnMouseOver) {
            if (m_isOver == isOver) {
                return;
            } else {
                m_isOver = isOver;
            }
        }
        if (CanPlay) {
            if ((isOver && m_trigger == Trigger.OnMouseOver) ||
                (!isOver && m_trigger == Trigger.OnMouseOut)) {
                Play();
            }
        }
    }

    /// <summary>
    /// Reuses m_isOver to drop repeated press reports, so two presses without a release play once.
    /// </summary>
    void OnPress(bool isPressed) {
        if (m_trigger == Trigger.OnPress) {
            if (m_isOver == isPressed) {
                return;
            } else {
                m_isOver = isPressed;
            }
        }
        if (CanPlay) {
            if ((isPressed && m_trigger == Trigger.OnPress) ||
                (!isPressed && m_trigger == Trigger.OnRelease)) {
                Play();
            }
        }
    }

    void OnClick() {
        if (CanPlay && (m_trigger == Trigger.OnClick)) {
            Play();
        }
    }

    /// <summary>
    /// Losing selection always counts as hover end; gaining it counts as hover start only under
    /// controller input.
    /// </summary>
    void OnSelect(bool isSelected) {
        if (CanPlay) {
            if (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller) {
                OnHover(isSelected);
            }
        }
    }

    public void Play() {
        SoundMgr.Play(m_soundID);
    }
}
