/*
 * Plays a lose message overlay in two variants. Game over shows the message for 3 seconds, then
 * hides the object and calls back. The extra-life save waits 0.7 seconds, then tints the
 * background, swaps the message for a spinning icon, stomps the icon and fades it out. Awake
 * records the starting colors, and ResetState restores them before each show, so an object reused
 * after an extra-life run starts from its normal look. Timing is chained through DelayedActions
 * and tween completion callbacks.
 */
using System;
using ValleRia.Actions;
using TMPro;
using UnityEngine;

public class LoseMsgPanel : MonoBehaviour {
	public UITexture m_bg;
	public UITexture m_bg3D;
	public TextMeshPro m_msgLabel;
	public UITexture m_overlay;
	public UISprite m_extraLifeIcon;

	private Color m_normalColor;
	private Color m_normalColor3D;
	private Color m_overlayNormalColor;
	private Color m_iconNormalColor;

	private Color m_extraLifeColor = NGUIMath.HexToColor(0x18800dff);
	private Color m_extraLifeColor3D = NGUIMath.HexToColor(0x143114ff);
	private Color m_iconTargetColor = NGUIMath.HexToColor(0x1c990eff);
	private Color m_extraLifeOverlayColor = NGUIMath.HexToColor(0x00000088);

	/// <summary>
	/// The stomp first scales the icon up to 1.9, then compresses it from 1.9 down to 0.4.
	/// </summary>
	private float m_iconStompScale1 = 1.9f;
	private float m_iconStompScale2 = 0.4f;
	private TimeSpan m_gameOverDur = TimeSpan.FromSeconds(3);
	private TimeSpan m_extraLifeStayDur = TimeSpan.FromSeconds(0.7);
	private TimeSpan m_extraLifeFadeDur = TimeSpan.FromSeconds(0.9);
	private TimeSpan m_panelFadeOutDur = TimeSpan.FromSeconds(0.8);
	private TimeSpan m_iconSpinDur = TimeSpan.FromSeconds(2.8);
	private TimeSpan m_iconStompDur1 = TimeSpan.FromSeconds(0.6);
	private TimeSpan m_iconStompDur2 = TimeSpan.FromSeconds(0.25);
	private TimeSpan m_iconFadeOutDur = TimeSpan.FromSeconds(0.3);

	private float m_totalIconSpinDegrees = 720;

	private void Awake() {
		m_normalColor = m_bg.color;
		m_normalColor3D = m_bg3D.color;
		m_overlayNormalColor = m_overlay.color;
		// The icon's normal color is fixed to opaque white rather than read from the sprite;
		// ResetState then sets its alpha to 0 so it starts hidden.
		m_iconNormalColor = new Color( 1f, 1f, 1f, 1f ); 
	}

	#region API functions

	public void ShowGameOver( System.Action _callback ) {
		SoundMgr.Play( "OhNo" );
		gameObject.SetActive(true);
		ResetState();
		DelayedActions.Execute(() => {
			// The object is deactivated before the callback runs.
			gameObject.SetActive(false);
			_callback();
		}, m_gameOverDur);
	}

	public void ShowSavedByExtraLife( System.Action _callback ) {
		gameObject.SetActive(true);
		ResetState();
		DelayedActions.Execute(() => {
			DoShowExtraLife(_callback);
		}, m_extraLifeStayDur);
	}

	#endregion

	#region Private / Internal

	private void ResetState() {
		m_bg.color = m_normalColor;
		m_bg3D.color = m_normalColor3D;
		m_overlay.color = m_overlayNormalColor;
		m_msgLabel.alpha = 1f;
		m_extraLifeIcon.color = m_iconNormalColor;
		m_extraLifeIcon.alpha = 0f;
		m_extraLifeIcon.transform.localScale = Vector3.one;
	}

	private void DoShowExtraLife( System.Action _callback ) {
		SoundMgr.Play( "PowerUpExtraLife" );
		m_overlay.color = m_extraLifeOverlayColor;
		TimeSpan dur = m_extraLifeFadeDur;
		// The color, fade and overlay tweens share the 0.9 s duration.
		SceneViewUtils.TurnToColor(m_bg.transform, m_normalColor, m_extraLifeColor, dur, TimeSpan.Zero, UITweener.Method.EaseOut);
		SceneViewUtils.TurnToColor(m_bg3D.transform, m_normalColor3D, m_extraLifeColor3D, dur, TimeSpan.Zero, UITweener.Method.EaseOut);
		SceneViewUtils.FadeOut(m_msgLabel, dur, TimeSpan.Zero, UITweener.Method.EaseOut);
		SceneViewUtils.FadeIn(m_extraLifeIcon.transform, dur, TimeSpan.Zero, UITweener.Method.EaseIn);
		SceneViewUtils.FadeTo(m_overlay.transform, m_overlay.alpha, 0f, dur, TimeSpan.Zero, UITweener.Method.EaseOut);
		// The rotation uses the 2.8 s spin instead, turning toward z -900 from the current angles,
		// so it keeps spinning through the stomp.
		SceneViewUtils.RotateTo(m_extraLifeIcon.transform, m_extraLifeIcon.transform.rotation.eulerAngles, new Vector3(0f, 0f, -900f), m_iconSpinDur, TimeSpan.Zero, UITweener.Method.EaseIn);
		DelayedActions.Execute(() => {
			PlayStompEffect(_callback);
		}, dur);
	}

	private void PlayStompEffect( System.Action _callback ) {
		SceneViewUtils.FadeOut(m_bg.transform, TimeSpan.FromSeconds(0.4), TimeSpan.FromSeconds(0), UITweener.Method.EaseOut);
		// The upscale takes 0.6 s. Its completion callback then compresses the icon from 1.9 to
		// 0.4 over 0.25 s.
		SceneViewUtils.ScaleTo(m_extraLifeIcon.transform, Vector3.one, Vector3.one * m_iconStompScale1, m_iconStompDur1, TimeSpan.Zero, UITweener.Method.EaseOut, () => {
			// Stomp Compression
			SceneViewUtils.ScaleTo(m_extraLifeIcon.transform, Vector3.one * m_iconStompScale1, Vector3.one * m_iconStompScale2, m_iconStompDur2, TimeSpan.Zero, UITweener.Method.EaseIn);
		});
		// The caller resumes when the upscale ends, before the compression and the fade. Counted
		// from ShowSavedByExtraLife, that is 0.7 + 0.9 + 0.6 = 2.2 s. The icon fade starts 0.85 s
		// after the stomp begins.
		DelayedActions.Execute(_callback, m_iconStompDur1);
		DelayedActions.Execute(() => {
			FadeOutIcon(_callback);
		}, m_iconStompDur1+m_iconStompDur2);
	}

	private void FadeOutIcon( System.Action _callback ) {
		SceneViewUtils.FadeOut(m_extraLifeIcon.transform, m_iconFadeOutDur, TimeSpan.Zero, UITweener.Method.EaseOut);
	}

	#endregion
}
