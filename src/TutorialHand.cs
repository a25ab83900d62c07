/*
 * Drives a tutorial hand sprite that can be placed, faded, moved, and made to tap or drag. Hand
 * poses are sprite-name swaps wrapped as actions. The tap ring is a four-frame sequence that shows
 * the indicator, steps through its frames and hides it again. ShowTouch repeats a cycle of hand
 * poses that launches that ring. One hand animation and one ring animation are tracked at a time:
 * starting a new one aborts the previous one, and Destroy aborts both.
 */
using System;
using ValleRia.Actions;
using ValleRia.Unity.Actions;
using UnityEngine;

public class TutorialHand : MonoBehaviour {
	public const string DEFAULT_ID = "default";

	public UISprite m_hand;
	public UISprite m_touchIndicator;

	/// <summary>
	/// This delay is paired with the final normal pose in each tap cycle.
	/// </summary>
	private const float TOUCH_END_DELAY = 2.2f;
	private const int HAND_FRAME_POINT = 1;
	private const int HAND_FRAME_NORMAL = 2;
	private const int HAND_FRAME_TAP = 3;
	
	private IAction m_touchIndicatorAnim;
	private IAction m_handAnim;

	/// <summary>
	/// For example, the default id gives "TutorialHand:default".
	/// </summary>
	public static string GetName( string _id=DEFAULT_ID ) {
		return "TutorialHand:" + _id;
	}

	private void Awake() {
		HideTouch();
	}

	#region API functions

	public void SetGlobalPos( Vector2 _pos ) {
		transform.position = _pos;
	}

	public void SetLocalPos( Vector2 _pos ) {
		transform.localPosition = _pos;
	}

	public void FadeIn( float _dur=2f, Action _onFinish=null ) {
		SceneViewUtils.FadeIn( transform, TimeSpan.FromSeconds(_dur), TimeSpan.Zero, UITweener.Method.EaseIn, _onFinish );
	}

	public void FadeOut( float _dur=2f, Action _onFinish=null ) {
		SceneViewUtils.FadeOut( transform, TimeSpan.FromSeconds(_dur), TimeSpan.Zero, UITweener.Method.EaseIn, _onFinish );
	}

	public void ShowTouch( int _times=1 ) {
		PlayHandTouchAnim(_times);
	}

	public void HideTouch() {
		HideTouchIndicator();
	}

	/// <summary>
	/// Unlike a tap, the indicator stays on its first frame and is not hidden until StopDragging
	/// plays the ring sequence, which ends by hiding it.
	/// </summary>
	public void StartDragging() {
		GetHandFrame( HAND_FRAME_TAP ).Execute();
		m_touchIndicator.gameObject.SetActive(true);
		GetTouchIndicatorFrame(HAND_FRAME_POINT).Execute();
	}

	public void StopDragging() {
		GetHandFrame( HAND_FRAME_NORMAL ).Execute();
		GetPlayTouchIndicatorAnim().Execute();
	}

	public TweenPosition AnimateTo( Vector2 _pos, TimeSpan _dur, TimeSpan _delay, Action _onFinish ) {
		return SceneViewUtils.MoveTo(transform, transform.localPosition, _pos, _dur, _delay, UITweener.Method.EaseInOut, _onFinish);
	}

	public TweenPosition AnimateToGlobal( Vector2 _pos, TimeSpan _dur, TimeSpan _delay, Action _onFinish ) {
		return SceneViewUtils.MoveToGlobal(transform, transform.position, _pos, _dur, _delay, UITweener.Method.EaseInOut, _onFinish);
	}

	public void DragTo( Vector2 _pos, TimeSpan _dur, TimeSpan _delay, Action _onFinish=null ) {
		// StartDragging is scheduled with the same delay as the move, so the pressed pose begins
		// with the motion. For example, a delay of 1 s and a duration of 2 s press at 1 s and
		// release at 3 s, then run _onFinish.
		DelayedActions.Execute( StartDragging, _delay );
		AnimateTo(_pos, _dur, _delay, () => {
			StopDragging();
			if ( _onFinish != null ) { _onFinish(); }
		});
	}

	public void DragToGlobal( Vector2 _pos, TimeSpan _dur, TimeSpan _delay, Action _onFinish=null ) {
		DelayedActions.Execute( StartDragging, _delay );
		AnimateToGlobal(_pos, _dur, _delay, () => {
			StopDragging();
			if ( _onFinish != null ) { _onFinish(); }
		});
	}

	/// <summary>
	/// Aborts the tracked animations first, then destroys the whole object.
	/// </summary>
	public void Destroy() {
		if ( m_handAnim != null ) {
			m_handAnim.Abort();
		}
		if ( m_touchIndicatorAnim != null ) {
			m_touchIndicatorAnim.Abort();
		}
		Destroy( gameObject );
	}

	#endregion

	#region Private / Internal
	
	private void PlayHandTouchAnim( int _times ) {
		if ( m_handAnim != null ) {
			m_handAnim.Abort();
		}
		
		// Each cycle sets the normal pose, launches the ring, switches to the tap pose and returns
		// to the normal pose.
		IAction seq = new SeqBuilder()
			.Add( GetHandFrame(HAND_FRAME_NORMAL), 0.1f )
			.Add( GetPlayTouchIndicatorAnim() )
			.Add( GetHandFrame(HAND_FRAME_TAP), 0.3f )
			.Add( GetHandFrame(HAND_FRAME_NORMAL), TOUCH_END_DELAY ).Create();
		
		// Runs the cycle _times times; ShowTouch defaults to 1.
		m_handAnim = new Repeat( seq, _times );
		m_handAnim.Execute();
	}
	
	private void PlayTouchIndicatorAnim() {
		if ( m_touchIndicatorAnim != null ) {
			m_touchIndicatorAnim.Abort();
		}
		
		// The ring sequence is built anew on each call, so each tap cycle restarts it from frame
		// 1.
		m_touchIndicatorAnim = new SeqBuilder()
			.Add( GetShowTouchIndicator() )
			.Add( GetTouchIndicatorFrame(1), 0.08f )
			.Add( GetTouchIndicatorFrame(2), 0.08f )
			.Add( GetTouchIndicatorFrame(3), 0.08f )
			.Add( GetTouchIndicatorFrame(4), 0.08f )
			.Add( GetHideTouchIndicator() )
			.Create();
		m_touchIndicatorAnim.Execute();
	}

	private void HideTouchIndicator() {
		m_touchIndicator.gameObject.SetActive(false);
	}

	/// <summary>
	/// The returned action captures the index and changes the sprite only when it executes, not
	/// when it is created.
	/// </summary>
	private IAction GetHandFrame( int _index ) {
		return new DelegateAction(() => {
			m_hand.spriteName = "hand-frame_"+_index;
		});
	}

	private IAction GetTouchIndicatorFrame( int _index ) {
		return new DelegateAction(() => {
			m_touchIndicator.spriteName = "tap-frame_"+_index;
		});
	}

	private IAction GetPlayTouchIndicatorAnim() {
		return new DelegateAction(() => {
			PlayTouchIndicatorAnim();
		});
	}

	private IAction GetShowTouchIndicator() {
		return new ActivateGameObject( m_touchIndicator.gameObject );
	}

	private IAction GetHideTouchIndicator() {
		return new DeactivateGameObject( m_touchIndicator.gameObject );
	}
	
	#endregion
}
