/*
 * A configurable dialog panel shows a message and a subset of buttons chosen by a PanelButtonType
 * flag mask, then reports which button was pressed. Init stores the mask, context and callback,
 * then shows each mapped button whose flag is fully set in the mask; the chainable setters (icon,
 * theme, close button, prices, depth) can follow it. A click goes through OnButtonClicked, which
 * logs analytics, builds a GenericPanelChoiceEvent, hands it first to the callback and then to
 * DispatchEvent, and closes the panel unless closing on selection was turned off.
 * GenericPanelChoiceEvent carries the mask, the pressed type and the context to listeners.
 */
using System;
using System.Collections.Generic;
using ValleRia.Events;
using ValleRia.Tick;
using ValleRia.Unity;
using ValleRia.Utils.String;
using TMPro;
using UnityEngine;

public class GenericPanel : AbstractPanel {
	private string m_genericType;
	private PanelButtonType m_buttonOptions;

	private string m_context;
	private string m_referrer;
	private Action<GenericPanelChoiceEvent> m_callback;

	public TextMeshPro m_messageLabel;
	public UISprite m_iconSprite;
	public UISprite m_frameSprite;
	public UITexture m_topBGTexture;
	public UITexture m_bottomBGTexture;

	public UIButton m_closeButton;

	public UIButton m_yesButton;
	public UIButton m_noButton;
	public UIButton m_backButton;
	public UIButton m_forwardButton;
	public UIButton m_reportButton;
	public UIButton m_rateButton;
	public UIButton m_restartButton;
	public UIButton m_thumbsUpButton;
	public UIButton m_thumbsDownButton;
	public UIButton m_videoButton;
	public UIButton m_surveyButton;
	public UIButton m_buyWithCoinsButton;
	public UIButton m_buyWithIAPButton;

	/// <summary>
	/// Maps each button to the flag it reports. It is built in AwakeCustom, so Init, clicks and
	/// analytics all depend on AwakeCustom having run. The close button and the no button both map
	/// to No, so a listener cannot tell them apart from the event.
	/// </summary>
	private Dictionary<UIButton, PanelButtonType> m_typePerButton;
	private bool m_closeOnSelection;
	/// <summary>
	/// Tracked so the back key triggers the close button only while it is shown.
	/// </summary>
	private bool m_closeButtonIsVisible;

	public override string PanelID {
		get { return "GenericPanel"; }
	}

	public override string DetailedPanelName {
		get { return m_genericType; }
	}
	
	#region AbstractPanel functions

	protected override void AwakeCustom() {
		m_iconSprite.gameObject.SetActive(false);
		HideCloseButton();
		m_closeOnSelection = true;
		// Without an icon the frame's top anchor distance is 39; ShowIcon raises it to 221 to make
		// room.
		SetFrameTopAnchor(39);
		
		m_typePerButton = new Dictionary<UIButton, PanelButtonType> {
			{ m_closeButton, PanelButtonType.No },
			{ m_yesButton, PanelButtonType.Yes },
			{ m_noButton, PanelButtonType.No },
			{ m_backButton, PanelButtonType.Back },
			{ m_forwardButton, PanelButtonType.Forward },
			{ m_reportButton, PanelButtonType.Report },
			{ m_rateButton, PanelButtonType.Rate },
			{ m_restartButton, PanelButtonType.Restart },
			{ m_thumbsUpButton, PanelButtonType.ThumbsUp },
			{ m_thumbsDownButton, PanelButtonType.ThumbsDown },
			{ m_videoButton, PanelButtonType.Video },
			{ m_surveyButton, PanelButtonType.Survey },
			{ m_buyWithCoinsButton, PanelButtonType.BuyWithCoins },
			{ m_buyWithIAPButton, PanelButtonType.BuyWithIAP }
		};
	}
	
	protected override void EnableCustom() {}

	protected override void InitializeCustom() {}

	protected override void DisableCustom() {}

	protected override void OnCloseCustom( OnCloseDestroyPolicy _policy ) {}

	/// <summary>
	/// button_options lists each active type once, joined with commas; for example, a mask of
	/// Yes|No yields Yes and No.
	/// </summary>
	protected override IDictionary<string, object> GetExtraAnalyticsParams() {
		return new Dictionary<string, object> {
			{ "context", m_context },
			{ "referrer", m_referrer },
			{ "button_options", StringUtils.Join( ButtonTypeList, "," ) }
		};
	}

	#endregion

	#region API functions

	/// <summary>
	/// Iterates m_typePerButton, so it must come after AwakeCustom. All fields are stored before
	/// Ready(), and the message and button visibility are set after it.
	/// </summary>
	public void Init( string _genericType, PanelButtonType _buttonOptions, string _msg, Action<GenericPanelChoiceEvent> _callback = null, string _context = null, string _referrer = null ) {
		m_genericType = _genericType;
		m_buttonOptions = _buttonOptions;
		m_context = _context;
		m_referrer = _referrer;
		m_callback = _callback;
		Ready();
		
		UpdateMessage(_msg);
		// A button's parent object is shown only when the button's whole flag is set in the mask.
		// CheckActivate skips the close button, which only ShowCloseButton and HideCloseButton
		// control.
		foreach ( UIButton btn in m_typePerButton.Keys ) {
			CheckActivate(btn,  m_typePerButton[btn] );
		}
	}

	public GenericPanel ShowIcon( string _spriteName ) {
		m_iconSprite.gameObject.SetActive(true);
		m_iconSprite.spriteName = _spriteName;
		SetFrameTopAnchor(221);
		return this;
	}

	public GenericPanel SetTheme( PanelColorTheme _theme ) {
		m_topBGTexture.color = _theme.TopColor;
		m_bottomBGTexture.color = _theme.BottomColor;
		return this;
	}

	public GenericPanel ShowCloseButton() {
		// Visibility is toggled on the close button's grandparent, not on the button itself.
		m_closeButton.transform.parent.parent.gameObject.SetActive(true);
		m_closeButtonIsVisible = true;
		return this;
	}

	public GenericPanel HideCloseButton() {
		m_closeButton.transform.parent.parent.gameObject.SetActive(false);
		m_closeButtonIsVisible = false;
		return this;
	}

	public GenericPanel SetCoinCost( int _coins ) {
		string label = ViewUtils.FormatBigNumber(_coins);
		m_buyWithCoinsButton.GetComponentInChildren<TextMeshPro>().text = label;
		return this;
	}

	public GenericPanel SetIAPPrice( string _price ) {
		m_buyWithIAPButton.GetComponentInChildren<TextMeshPro>().text = _price;
		return this;
	}

	public string Context {
		get { return m_context; }
	}

	/// <summary>
	/// Enable/disable panel closing after any button is pressed.
	/// </summary>
	public GenericPanel SetCloseOnSelection( bool _value ) {
		m_closeOnSelection = _value;
		return this;
	}
	
	/// <summary>
	/// Each level adds 2 to the UIPanel depth, to its sorting order and to every descendant
	/// TextMeshPro sorting order, so labels keep their offset above the panel; for example, 3
	/// levels adds 6 to each. A negative count moves everything back by the same rule.
	/// </summary>
	public GenericPanel BringForward( int _levels ) {
		int layers = 2 * _levels;
		GetComponent<UIPanel>().depth += layers;
		GetComponent<UIPanel>().sortingOrder += layers;
		foreach ( TextMeshPro label in SceneViewUtils.GetAllDescendants<TextMeshPro>(transform) ) {
			label.sortingOrder += layers;
		}
		return this;
	}

	#endregion

	#region Private / Internal

	/// <summary>
	/// When the label has a TMPInNGUITable, the whole panel and the label are set to alpha 0.
	/// TickHelper.SetTimeout with 2 then runs the resize before both are made visible again.
	/// Without that component, the text is simply set and stays visible.
	/// </summary>
	private void UpdateMessage( string _msg ) {
		m_messageLabel.text = _msg;
		TMPInNGUITable resizeScript = m_messageLabel.GetComponent<TMPInNGUITable>();
		if ( resizeScript != null ) { 
			UIPanel panel = GetComponent<UIPanel>();
			panel.alpha = 0f;
			m_messageLabel.alpha = 0f;
			TickHelper.SetTimeout( 2, (float dt) => {
				resizeScript.Apply();
				panel.alpha = 1f;
				m_messageLabel.alpha = 1f;
			});
		}
	}

	/// <summary>
	/// Reads the frame's top anchor, sets its vertical distance relative to the frame's own
	/// transform, and assigns it back to the sprite.
	/// </summary>
	private void SetFrameTopAnchor( int _dist ) {
		UIRect.AnchorPoint anchor = m_frameSprite.topAnchor;
		anchor.SetVertical( m_frameSprite.transform, _dist );
		m_frameSprite.topAnchor = anchor;
	}

	private void CheckActivate( UIButton _btn, PanelButtonType _type ) {
		if ( _btn != null && _btn != m_closeButton ) {
			_btn.transform.parent.gameObject.SetActive( IsActive(_type) );
		}
	}
	
	/// <summary>
	/// True only when every bit of _button is set in the mask. For example, with a mask of Yes|No,
	/// Yes gives true and Back gives false. A type whose value is 0 counts as active for any mask.
	/// </summary>
	private bool IsActive( PanelButtonType _button ) {
		return (m_buttonOptions & _button) == _button;
	}

	/// <summary>
	/// Dictionary indexing throws KeyNotFoundException for a button that is not in the map.
	/// </summary>
	private PanelButtonType GetTypeForButton( UIButton _btn ) {
		return m_typePerButton[_btn];
	}

	private IList<PanelButtonType> ButtonTypeList {
		get {
			List<PanelButtonType> types = new List<PanelButtonType>();
			foreach ( UIButton btn in m_typePerButton.Keys ) {
				// The Contains check keeps No from appearing twice, because both the close button
				// and the no button map to it.
				if ( IsActive( m_typePerButton[btn] ) && !types.Contains(m_typePerButton[btn]) ) {
					types.Add( m_typePerButton[btn] );
				}
			}
			return types;
		}
	}

	/// <summary>
	/// Analytics is logged before the event is sent. The close button always closes the panel, even
	/// when closing on selection is off.
	/// </summary>
	public void OnButtonClicked( UIButton _btn ) {
		U13Analytics.Instance.ButtonPressed(GetTypeForButton(_btn).ToString(), GetExtraAnalyticsParams());
		SendEvent( new GenericPanelChoiceEvent(m_buttonOptions, GetTypeForButton(_btn), m_context) );
		if ( m_closeOnSelection || _btn == m_closeButton ) {
			Close("auto");
		}
	}

	/// <summary>
	/// The priority order is No, then Back, then Yes only when the mask is exactly Yes, then the
	/// close button if it is visible. For example, a mask of Yes|Video with the close button hidden
	/// makes the back key do nothing.
	/// </summary>
	protected override void OnBackBtnPressed() {
		bool hasNoBtn = (m_buttonOptions & PanelButtonType.No) == PanelButtonType.No;
		bool hasBackBtn = (m_buttonOptions & PanelButtonType.Back) == PanelButtonType.Back;
		
		if ( hasNoBtn ) {
			OnButtonClicked( m_noButton );
		} else if ( hasBackBtn ) {
			OnButtonClicked( m_backButton );
		} else if ( m_buttonOptions == PanelButtonType.Yes ) {
			OnButtonClicked( m_yesButton );
		} else if ( m_closeButtonIsVisible ) {
			OnButtonClicked( m_closeButton );
		}
	}

	private void SendEvent( GenericPanelChoiceEvent _event ) {
		// The callback from Init runs before the dispatched event reaches other listeners.
		if ( m_callback != null ) {
			m_callback(_event);
		}
		DispatchEvent(_event);
	}

	#endregion

	public override string ToString() {
		return String.Format ("[GenericPanel PanelType={0}, Context={1}]", PanelID, Context);
	}
}

public class GenericPanelChoiceEvent : ValleRia.Events.Event {
	public const string EVENT_ID = "GenericPanelSelection";

	/// <summary>
	/// Holds the panel's whole button mask, not a single button type.
	/// </summary>
	public readonly PanelButtonType PanelType;
	public readonly PanelButtonType ButtonPressed;
	public readonly string Context;

	/// <summary>
	/// False only for No and ThumbsDown; every other type, including Back and Report, counts as
	/// acceptance.
	/// </summary>
	public bool UserDidAccept {
		get {
			switch ( ButtonPressed ) {
				case PanelButtonType.No:
				case PanelButtonType.ThumbsDown:
					return false;
			}
			return true;
		}
	}

	public GenericPanelChoiceEvent( PanelButtonType _panelType, PanelButtonType _buttonPressed, string _context ) : base( EVENT_ID ) {
		PanelType = _panelType;
		ButtonPressed = _buttonPressed;
		Context = _context;
	}

	public override string ToString() {
		return String.Format ("[GenericPanelSelectionEvent PanelType={0}, ButtonPressed={1}, Context={2}]", PanelType, ButtonPressed, Context);
	}
}
