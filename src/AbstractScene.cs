/*
 * Base MonoBehaviour for scenes that implement IScene. Unity's Awake, Start and OnDestroy and the
 * scene manager's Ready, Enable, Disable and Cleanup calls each forward to an empty virtual
 * On...Custom hook that subclasses override. Awake sizes the NGUI root before the subclass hook
 * runs. Ready creates the event dispatcher, hides the loading indicator and registers the back and
 * menu key handlers, which OnDestroy unregisters. The listener and dispatch methods use that
 * dispatcher, so they may only be called after Ready.
 */
using UnityEngine;
using ValleRia.Events;
using ValleRia.Scenes;

public abstract class AbstractScene : MonoBehaviour, IScene
{
    /// <summary>
    /// Created in Ready, not in the constructor or Awake, so it is null until the scene manager
    /// calls Ready.
    /// </summary>
    private EventDispatcher m_dispatcher;

    /// <summary>
    /// Used in the log message when no UI root is found.
    /// </summary>
    public abstract string Name { get; }

    protected AbstractScene()
    {
    }

    private void Awake()
    {
        // Runs before OnAwakeCustom, so subclass code in Awake already sees the resized UI root.
        CheckAndFixForAspectRatioNoBorders();
        OnAwakeCustom();
    }

    private void Start()
    {
        OnStartCustom();
    }

    private void OnDestroy()
    {
        // Pairs with the registration in Ready; the same method references must be passed for the
        // handlers to be removed.
        HardKeyHelper.UnregisterButtonHandlers(OnBackBtnPressed, OnMenuBtnPressed);
        OnDestroyCustom();
    }

    protected virtual void OnAwakeCustom()
    {
    }

    protected virtual void OnStartCustom()
    {
    }

    protected virtual void OnReadyCustom()
    {
    }

    protected virtual void OnEnableCustom()
    {
    }

    protected virtual void OnDisableCustom()
    {
    }

    protected virtual void OnCleanupCustom()
    {
    }

    protected virtual void OnDestroyCustom()
    {
    }

    protected virtual void OnNotifyCustom(ValleRia.Events.Event _event)
    {
    }

	protected void ExitToHome()
	{
		// Goes through the shared Scenes singleton with no extra data, exactly as LoadScene does
		// for any other scene name.
		Scenes.Instance.GoToScene("MainMenu", null);
	}

    protected void LoadScene(string _sceneName)
    {
        Scenes.Instance.GoToScene(_sceneName, null);
    }

    public void Ready()
    {
        // A fresh dispatcher per Ready call, so listeners added before a repeated Ready would be
        // dropped.
        m_dispatcher = new EventDispatcher();
        ActionFactory.GetHideLoadingIndicator().Execute();
        // From here until OnDestroy, the back and menu hardware keys reach the overridable
        // handlers below.
        HardKeyHelper.RegisterButtonHandlers(OnBackBtnPressed, OnMenuBtnPressed);
        OnReadyCustom();
    }

    public void Enable()
    {
        OnEnableCustom();
    }

    public void Disable()
    {
        OnDisableCustom();
    }

    public void Cleanup()
    {
        OnCleanupCustom();
    }

    protected virtual void OnBackBtnPressed()
    {
    }

    protected virtual void OnMenuBtnPressed()
    {
    }

    public void AddListener(IEventReceiver _listener, int _priority)
    {
        m_dispatcher.AddListener(_listener, _priority);
    }

    public void AddListener(IEventReceiver _listener)
    {
        m_dispatcher.AddListener(_listener);
    }

    public void RemoveListener(IEventReceiver _listener)
    {
        m_dispatcher.RemoveListener(_listener);
    }

    public bool HasListener(IEventReceiver _listener)
    {
        return m_dispatcher.HasListener(_listener);
    }

    public void DispatchEvent(ValleRia.Events.Event _event)
    {
        m_dispatcher.DispatchEvent(_event);
    }

    /// <summary>
    /// Events received as a listener go only to OnNotifyCustom; they are not passed on to this
    /// scene's own dispatcher.
    /// </summary>
    public void notify(ValleRia.Events.Event _event)
    {
        OnNotifyCustom(_event);
    }

    /// <summary>
    /// Subclasses can override this to skip or replace the resizing; by default the no-borders
    /// variant is used.
    /// </summary>
    protected virtual void CheckAndFixForAspectRatioNoBorders()
    {
        CheckAndFixForAspectRatio();
    }

    private void CheckAndFixForAspectRatio(bool useBorders = false)
    {
        // Without any UIRoot the method logs and leaves the UI unscaled.
        if (UIRoot.list.Count == 0)
        {
            ValleRia.Logging.Logger.Error ("UIRoot not found in scene " + Name + ". Cannot fix for aspect ratio.");
            return;
        }

        // Uses the most recently registered root when several exist.
        UIRoot rootUI = UIRoot.list[UIRoot.list.Count - 1];

        rootUI.fitHeight = false;
        rootUI.fitWidth = false;
        rootUI.manualHeight = (int)ResolutionHelper.PlayableHeight;
        rootUI.manualWidth = (int)ResolutionHelper.PlayableWidth;

        // Assumes at least one UICamera exists; the last one in the list supplies the aspect
        // ratio.
        float cameraAspectRatio = UICamera.list[UICamera.list.size - 1].GetComponent<Camera>().aspect;
        float playableAspectRatio = ResolutionHelper.PlayableWidth / ResolutionHelper.PlayableHeight;

		// Within 0.015f of the screen aspect ratio is close enough.
		if (Mathf.Abs (cameraAspectRatio - (ResolutionHelper.ScreenWidth / ResolutionHelper.ScreenHeight)) < 0.015f) {
			rootUI.manualHeight = (int)ResolutionHelper.ScreenHeight;
			rootUI.manualWidth = (int)ResolutionHelper.ScreenWidth;
		} else if (cameraAspectRatio < playableAspectRatio) {
            rootUI.manualHeight = (int)(ResolutionHelper.PlayableWidth * ((float)Screen.height / (float)Screen.width));
        } else if (cameraAspectRatio >= playableAspectRatio) {
            rootUI.manualWidth = (int)(ResolutionHelper.PlayableHeight * ((float)Screen.width / (float)Screen.height));
		}

        SWLogger.Info("%%% Root size height: " + rootUI.manualHeight + " width: " + rootUI.manualWidth);
    }
}
