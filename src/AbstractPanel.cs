/*
 * Base MonoBehaviour for UI panels. Unity's lifecycle callbacks are routed into abstract and
 * virtual hooks that subclasses fill in, while the base reports opens and closes to PanelMgr and
 * analytics. Every close goes through DoClose, which CanClose and the m_closing flag guard so that
 * a panel shuts down once, either destroyed or deactivated for reuse. Each enable registers the
 * hardware-key handlers and builds a fresh 250 ms touch filter, and each disable undoes both.
 * Listener and event calls are forwarded to the panel's own EventDispatcher.
 */
using ValleRia.Events;
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractPanel : MonoBehaviour, IPanel, ValleRia.Events.IEventDispatcher
{
	private bool m_closing;
    protected bool m_hideLoading;

    #region MonoBehaviour methods

	protected void Awake()
	{
		// The dispatcher is created before InitializeCustom runs, so subclasses may add listeners
		// during initialization.
		m_dispatcher = new ValleRia.Events.EventDispatcher();
		ExecuteOnInit();
		AwakeCustom();
	}

	protected void OnEnable()
	{
		Enable();
        // Handlers are registered on each enable and removed in OnDisable, so only enabled panels
        // receive back and menu presses.
        HardKeyHelper.RegisterButtonHandlers(OnBackBtnPressed, OnMenuBtnPressed);
	}

	protected void OnDisable()
	{
        HardKeyHelper.UnregisterButtonHandlers(OnBackBtnPressed, OnMenuBtnPressed);
		Disable();
	}

	protected void OnDestroy()
	{
		// A panel destroyed without an earlier close still runs its closing hooks here. If it was
		// already closed, DoClose stops at the m_closing check.
		DoClose();
		OnDestroyCustom();
	}

    protected virtual void OnBackBtnPressed()
    {
        Close();
    }

    protected virtual void OnMenuBtnPressed()
    {
        
    }

    #endregion

    private void Enable()
	{
		// Re-enabling after CloseInPlace clears the flag, so the reused panel can be closed again.
		m_closing = false;
		PanelMgr.Instance.HandlePanelOpened(this);
		EnableCustom();
		// A new filter is built on every enable, and Disable destroys the previous one.
		m_touchFilter = new TouchFilter(TimeSpan.FromMilliseconds(250));
	}
	
	private void Disable()
	{
		// DoClose calls Disable before it sets m_closing, so the OnDisable raised by its
		// SetActive(false) or Destroy returns here instead of reporting the close to PanelMgr a
		// second time.
		if (m_closing)
		{
			return;
		}

		PanelMgr.Instance.HandlePanelClosed(this);
		m_touchFilter.Destroy();
		DisableCustom();
	}

    protected void Ready()
    {
        ExecuteOnReady();
        // Subclasses call this once their content is set up; it runs ExecuteOnReadyCustom and then
        // logs the panel as shown.
        U13Analytics.Instance.ShowPanel(DetailedPanelName, "auto", GetExtraAnalyticsParams());
    }

    public void SetHideLoading(bool _hideLoadingGears)
    {
        m_hideLoading = _hideLoadingGears;
    }

	public void CloseInPlace(string _referrer = "auto")
	{
		// Deactivates rather than destroys, so the panel can be shown again. Analytics are logged
		// only when DoClose actually closed it.
		if (DoClose(OnCloseDestroyPolicy.Disable))
		{
			U13Analytics.Instance.ClosePanel(DetailedPanelName, _referrer, null, GetExtraAnalyticsParams());
		}
	}

	public void Close(string _referrer = "auto")
	{
		if (DoClose(OnCloseDestroyPolicy.Destroy))
		{
			U13Analytics.Instance.ClosePanel(DetailedPanelName, _referrer, null, GetExtraAnalyticsParams());
		}
	}

	public void OnClose()
	{
		// Presses made while the touch filter blocks input are ignored, including the analytics
		// button event.
		if (!TouchesEnabled)
		{
			return;
		}

		U13Analytics.Instance.ButtonPressed("Close");

		if (DoClose())
		{
			U13Analytics.Instance.ClosePanel(DetailedPanelName, null, null, GetExtraAnalyticsParams());
		}
	}

	protected virtual void OnHardwareBtnPressed()
	{
        // Logs the close with referrer back_button, while OnBackBtnPressed passes the default
        // auto.
        Close("back_button");
	}

	#region abstract protected methods

	protected abstract void AwakeCustom();
    protected abstract void InitializeCustom();
    protected abstract void DisableCustom();
    protected abstract void OnCloseCustom(OnCloseDestroyPolicy _policy);
    protected abstract void EnableCustom();

	#endregion

	#region virtual protected methods

	protected virtual void OnDestroyCustom()
	{

	}

	protected virtual void ExecuteOnReadyCustom()
	{
		
	}

	protected virtual void ExecuteOnClosingCustom()
	{

	}

	protected virtual void ExecuteOnClosedCustom()
	{

	}

    protected virtual void OpenSection(string _sectionID)
    {
    
    }

    #endregion

	#region protected methods

	protected bool TouchesEnabled
	{
		get { return m_touchFilter.AreTouchesAllowed; }
	}

    protected virtual bool CanClose()
    {
        return true;
    }

    protected virtual IDictionary<string, object> GetExtraAnalyticsParams()
    {
        return null;
    }

    private bool DoClose(OnCloseDestroyPolicy _policy = OnCloseDestroyPolicy.Destroy)
	{
	    // CanClose is checked before m_closing, so a subclass veto leaves the panel open and
	    // untouched.
	    if (!CanClose())
	    {
	        return false;
	    }
		if (m_closing)
		{
			return false;
		}

        if (m_hideLoading)
        {
            ActionFactory.GetHideLoadingIndicator().Execute();
        }

	    // Disable runs while m_closing is still false, so PanelMgr hears of the close and the
	    // touch filter is released.
	    if (isActiveAndEnabled)
	    {
	        Disable();
	    }

		m_closing = true;
		OnCloseCustom(_policy);

		ExecuteOnClosing();
        if (_policy == OnCloseDestroyPolicy.Destroy)
		{
            // Unity delays the destruction to the end of the frame, so ExecuteOnClosed below still
            // runs on a live object.
            Destroy(gameObject);
		}
        else if (_policy == OnCloseDestroyPolicy.Disable)
        {
            gameObject.SetActive(false);
        }
		ExecuteOnClosed();
		return true;
	}

	private void ExecuteOnInit()
	{
		InitializeCustom();
	}

	private void ExecuteOnReady()
	{
		ExecuteOnReadyCustom();
	}

	private void ExecuteOnClosing()
	{
		ExecuteOnClosingCustom();
	}

	private void ExecuteOnClosed()
	{
		ExecuteOnClosedCustom();
	}

    public virtual void HandleFocusLost(IPanel _openedPanel)
	{

	}

    public virtual void HandleFocusGained(IPanel _closedPanel)
	{

	}

	#endregion

	#region IEventDispatcher implementation

	/// <summary>
	/// These calls go to the dispatcher created in Awake, so they work only after Awake.
	/// </summary>
	public void AddListener(ValleRia.Events.IEventReceiver _listener, int _priority)
	{
		m_dispatcher.AddListener(_listener, _priority);
	}

	public void AddListener(ValleRia.Events.IEventReceiver _listener)
	{
		m_dispatcher.AddListener(_listener);
	}

	public void RemoveListener(ValleRia.Events.IEventReceiver _listener)
	{
		m_dispatcher.RemoveListener(_listener);
	}

	public bool HasListener(ValleRia.Events.IEventReceiver _listener)
	{
		return m_dispatcher.HasListener(_listener);
	}

	public abstract string PanelID { get; }

	public void DispatchEvent(ValleRia.Events.Event _event)
	{
		m_dispatcher.DispatchEvent(_event);
	}

    public virtual string DetailedPanelName
    {
        get { return PanelID; }
    }

	#endregion

	#region Overrides from Object

	public override string ToString()
	{
		return string.Format("[Panel {0}]", PanelID);
	}

	#endregion

	private ValleRia.Events.EventDispatcher m_dispatcher;
	/// <summary>
	/// Initialized here so TouchesEnabled has a filter before the first OnEnable replaces it.
	/// </summary>
	private ITouchFilter m_touchFilter = new TouchFilter(false);
	
	public static void RepositionTableElements(UITable _table, Vector3 _initialPos)
	{
		// Example: padding.x 20 with three children gives 3 * 20 / 2 = 30, so x becomes -30. One
		// child gives -20, and no children leave x at 0. y and z keep the values from _initialPos.
		var adjustedPos = new Vector3(_initialPos.x, _initialPos.y, _initialPos.z);
		var xOffset = _table.padding.x;
		var elementCount = _table.GetChildList().Count;
		
		float totalWidth = 0;
		
		if (elementCount == 1)
		{
			totalWidth = xOffset;
		}
		else if (elementCount > 1)
		{
			totalWidth = elementCount * xOffset / 2f;
		}
		
		adjustedPos.x = -totalWidth;
		_table.transform.localPosition = adjustedPos;
	}
}
