/*
 * Shows an extra-life marker in one of two states. Off shows a single sprite; on shows the lit
 * sprites and loops a glow pulse on the glow and icon. Each state change aborts the current pulse
 * action before a new one starts, so at most one loop drives the tweens.
 */
using System;
using ValleRia.Actions;
using UnityEngine;

public  class ExtraLifeInGameIndicator : MonoBehaviour
{
    public UISprite m_onSprite;
    public UISprite m_onGlow;
    public UISprite m_onIcon;
    public UISprite m_offSprite;

    private IAction m_glowAction;
    private static float s_fadeDur = 1.8f;
    private static float s_minOpacity = 0.2f;
    private static float s_maxOpacity = 0.65f;

    private void Awake()
    {
        // Starts with a NullAction so SetOff, Activate and OnDestroy can call Abort before SetOn
        // has ever run.
        m_glowAction = new NullAction();
    }

    private void OnDestroy()
    {
        m_glowAction.Abort();
    }

    public void SetOff()
    {
        m_onSprite.gameObject.SetActive(false);
        m_offSprite.gameObject.SetActive(true);
        m_glowAction.Abort();
    }

    public void SetOn()
    {
        m_onSprite.gameObject.SetActive(true);
        m_offSprite.gameObject.SetActive(false);

        m_glowAction.Abort();
        // Each step waits s_fadeDur, the same 1.8 s its tween lasts, so one full pulse between
        // opacities 0.2 and 0.65 takes 3.6 s.
        var seq = new SeqBuilder()
            .Add(FadeInGlow, s_fadeDur)
            .Add(FadeOutGlow, s_fadeDur);
        m_glowAction = new Repeat(seq.Create());
        m_glowAction.Execute();
    }

    public void Activate()
    {
        // Makes the glow fully opaque and stops the pulse, leaving it at 1.0 rather than at the
        // 0.65 peak.
        m_onGlow.alpha = 1.0f;
        m_glowAction.Abort();
    }

    private void FadeInGlow()
    {
        SceneViewUtils.FadeTo(m_onGlow.transform, s_minOpacity, s_maxOpacity, TimeSpan.FromSeconds(s_fadeDur),
            TimeSpan.Zero, UITweener.Method.EaseOut);
        SceneViewUtils.FadeTo(m_onIcon.transform, s_minOpacity, s_maxOpacity, TimeSpan.FromSeconds(s_fadeDur), TimeSpan.Zero,
            UITweener.Method.EaseOut);
    }

    private void FadeOutGlow()
    {
        SceneViewUtils.FadeTo(m_onGlow.transform, s_maxOpacity, s_minOpacity, TimeSpan.FromSeconds(s_fadeDur),
            TimeSpan.Zero, UITweener.Method.EaseOut);
        SceneViewUtils.FadeTo(m_onIcon.transform, s_maxOpacity, s_minOpacity, TimeSpan.FromSeconds(s_fadeDur), TimeSpan.Zero,
            UITweener.Method.EaseOut);
    }

}
