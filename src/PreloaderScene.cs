/*
 * Shows loading progress on the preloader screen. It subscribes to AppSetup, starts loading the
 * initial resources, and turns AppSetupProgress and Sync events into a progress bar fill and a
 * status line. The status text comes from default-language Localizer keys built from each event's
 * context.
 */
using ValleRia.Events;
using ValleRia.Logging;
using ValleRia.Tick;
using ValleRia.Localization;

public class PreloaderScene : AbstractScene {
    // Inspector
    public UISprite m_progressBar;
    public TMPro.TextMeshPro m_statusLbl;
    // End Inspector

    private AnimatedLogo m_animatedLogo;

    public override string Name { get { return SceneName.Preloader; } }

    protected override void OnStartCustom() {
        // Subscribing before LoadInitialResources lets progress events raised once loading starts
        // reach this scene.
        AppSetup.Instance.AddListener(this);    
        ResourcePreloader.LoadInitialResources();
        CreateLogo();
    }

    protected override void OnDestroyCustom() {
        m_animatedLogo.Destroy();
    }

	private void CreateLogo() {
		m_animatedLogo = new AnimatedLogo (transform.Find("Logo"), TileBaseType.Type1);
		m_animatedLogo.SetHeight(18f);
	}

    //
    // Event Handlers
    //
    private void HandleProgressEvent(AppSetupProgress _event) {
        m_progressBar.fillAmount = _event.Progress;

        SWLogger.Info(" >>>> HandleProgressEvent: " + _event);

        var _txt = GetText(_event);
        // A null text leaves the previous status on screen rather than blanking it.
        if (_txt != null)
        {
            m_statusLbl.text = _txt;
        }
    }

    private void HandleSyncEvent (Brimenex.Events.Sync _event)
    {
        // A sync with a total of zero is ignored, so the bar and the text stay unchanged.
        if (_event.Total == 0)
            return;
        
        m_progressBar.fillAmount = _event.Progress;
        
        // For example, 3 completed of 10 fills the "loading_SyncProgress" format with 3 and 10.
        var text = string.Format(Localizer.GetTextInDefaultLang("loading_SyncProgress"), _event.Completed, _event.Total);
        m_statusLbl.text = text;
    }

    //
    // Utilities
    //
    private string GetText(AppSetupProgress _event)
    {
        var service = _event.Context;

        // Before any step has finished, a fixed English string is used instead of a Localizer
        // lookup.
        if (_event.FinishedSteps == 0)
        {
            return "Loading languages";
        }

        if (service == null)
            return null;

        if (service == "GameServiceWontAuthenticate" || service == "GameServiceComplete")
            return null; // Don't reset the text as we're only doing preloads on them

        // Other game-service contexts use a format key with the default game service name filled
        // in; e.g. context "GameServiceLogin" reads the key "loading_GameServiceLogin".
        if (service.StartsWith("GameService"))
            return string.Format(Localizer.GetTextInDefaultLang("loading_" + service), U13SocialUtils.DefaultGameServiceName);

        return Localizer.GetTextInDefaultLang("loading_" + service);
    }

    protected override void OnNotifyCustom(Event _event) {
        if (_event.type == "AppSetupProgress") {
            HandleProgressEvent(_event as AppSetupProgress);
        } else if(_event.type == "Sync") {
            HandleSyncEvent(_event as Brimenex.Events.Sync);
        }
    }
}
